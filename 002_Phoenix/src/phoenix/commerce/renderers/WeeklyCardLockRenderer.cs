/*
 * Shows a lock indicator on a weekly card stack that cannot be bought and for which the player
 * owns fewer copies than the stack count. For example, a count of 2 with 1 owned shows it. A card
 * missing from the collection counts as zero owned.
 */
using solnerex.core;
using solnerex.core.collection;
using phoenix.attributes;
using phoenix.commerce;
using phoenix.dailyQuests.weeklyQuests;
using phoenix.deckEditor;
using phoenix.enums;
using UnityEngine;
using solnerex.core.ids;

namespace phoenix.commerce.renderers
{
    internal sealed class WeeklyCardLockRenderer : VersionedSubscriber<ArchetypeStack>
    {
        [SerializeField]
        private GameObject indicator;

        protected override void dirtyUpdate()
        {
            int ownedCount = 0;
            var collection = Finder.FindOrThrow<Collection>();
            if (collection.CardCounts.ContainsKey(model.Archetype.ArchetypeID))
            {
                ownedCount = collection.CardCounts[model.Archetype.ArchetypeID].Total;
            }

            bool needMoreCards = ownedCount < this.model.Count;
            if (!model.Archetype.CommerceData.CanBuy() && model.Archetype.CardTypeData.Rarity == Rarities.Weekly && needMoreCards)
            {
                indicator.SetActive(true);
            }
            else
            {
                indicator.SetActive(false);
            }
        }
    }
}
