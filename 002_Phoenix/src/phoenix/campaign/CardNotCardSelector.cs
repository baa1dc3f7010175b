/*
 * Shows Card and hides NotCard when the archetype's CardType attribute has a value, and does the
 * reverse otherwise. This is checked again whenever the subscribed archetype changes.
 */
using solnerex.core.archetypes;
using solnerex.core.data;
using phoenix.attributes;
using phoenix.enums;
using UnityEngine;

namespace phoenix.campaign
{

    class CardNotCardSelector : Subscriber<ArchetypeComponent>
    {
        public GameObject Card;
        public GameObject NotCard;

        protected override void modelChanged()
        {
            base.modelChanged();

            // A null CardType value selects the NotCard branch.
            if (model.GetAttribute<CardTypes?>(PhoenixAttributes.CardType).Value != null)
            {
                Card.SetActive(true);
                NotCard.SetActive(false);
            }
            else
            {
                Card.SetActive(false);
                NotCard.SetActive(true);
            }
        }

    }
}
