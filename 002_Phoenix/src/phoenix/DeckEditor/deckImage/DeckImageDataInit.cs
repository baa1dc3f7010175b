/*
 * Builds the list of deck-image archetypes found in the player's collection and gives it to the
 * ItemList. It also gives the SubscriptionProvider a composition holding a SelectedData, which
 * records the player's choice. SetDeckImage later reads that selection and passes the chosen
 * archetype's ID to the deck edit scene's model. Start must run first, because SetDeckImage reads
 * the Data that Start assigns.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.layout.itemlist;
using phoenix.enums;
using UnityEngine;
using UnityEngine.Serialization;

namespace phoenix.DeckEditor.deckImage
{
    [RequireComponent(typeof(SubscriptionProvider))]
    public class DeckImageDataInit : MonoBehaviour
    {
        [SerializeField]
        [FormerlySerializedAs("avatarItemList")]
        private ItemList deckImageItemList;

        /// <summary>
        /// Looks up the component again on each access.
        /// </summary>
        public SubscriptionProvider SubscriptionProvider
        {
            get { return GetComponent<SubscriptionProvider>(); }
        }

        private void Start()
        {
            var collection = Finder.FindOrThrow<Collection>();
            var archetypes = Archetypes.Find();

            var avatarData = new solnerex.core.data.composition.DataComposition();
            avatarData.Add(new solnerex.core.data.SelectedData());

            var avatarAchetypes = new List<ArchetypeComponent>();

            foreach (var archetypeComponent in archetypes.All)
            {
                // Only archetypes that have an entry in the collection's card counts are
                // considered; the count itself is not checked.
                if (collection.CardCounts.ContainsKey(archetypeComponent.Key))
                {
                    // Archetypes without a card type attribute return null and are skipped.
                    var type = archetypeComponent.Value.GetAttribute<CardTypes?>(phoenix.attributes.PhoenixAttributes.CardType);
                    if (type != null)
                    {
                        if (type.Value == CardTypes.DeckImage)
                        {
                            avatarAchetypes.Add(archetypeComponent.Value);
                        }
                    }
                }
            }
            deckImageItemList.SetData(avatarAchetypes);
            // The SelectedData added above is what the item list's selection writes into and what
            // SetDeckImage reads.
            SubscriptionProvider.Data = avatarData;
        }

        public void SetDeckImage()
        {
            var image = SubscriptionProvider.Data.GetOne<solnerex.core.data.SelectedData>().Selected;

            // If nothing is selected yet, it logs an error and leaves the deck unchanged.
            if (image == null)
            {
                Debug.LogError("Deck Image not selected yet");
                return;
            }

            var deckEditor =  Finder.FindOrThrow<DeckEditScene>();
            
            deckEditor.Model.SelectAvatar(image.GetOne<ArchetypeComponent>().ArchetypeID, false);
        }
    }
}
