/*
 * Turns on the marker object that matches the model's rarity and turns off the others each time
 * the subscribed card type data is redrawn. A rarity outside these five values leaves every marker
 * off.
 */
using phoenix.data.Cards;
using UnityEngine;

namespace phoenix
{
    public sealed class RarityIndicator : VersionedSubscriber<CardTypeData>
    {
        [SerializeField] private GameObject Common;
        [SerializeField] private GameObject Uncommon;
        [SerializeField] private GameObject Rare;
        [SerializeField] private GameObject MythicRare;
        [SerializeField] private GameObject Weekly;

        protected override void dirtyUpdate()
        {
            // With no model, the markers keep whatever state they last had.
            if(Model == null)
            {
                return;
            }

            Common.SetActive(Model.Rarity == enums.Rarities.Common);
            Uncommon.SetActive(Model.Rarity == enums.Rarities.Uncommon);
            Rare.SetActive(Model.Rarity == enums.Rarities.Rare);
            // The MythicRare marker is driven by the Legendary value.
            MythicRare.SetActive(Model.Rarity == enums.Rarities.Legendary);
            Weekly.SetActive(Model.Rarity == enums.Rarities.Weekly);
        }
    }
}
