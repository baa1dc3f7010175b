/*
 * Builds the paged list of changed cards from a full sellback notice: each archetype not flagged
 * hidden is cloned from the global archetype catalog, given its change hints, and sorted into
 * collection order. Page is the state shared by the slot and button views, and setting it marks
 * the component dirty so that versioned subscribers refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.cardChanges.incoming;
using phoenix.data;
using UnityEngine;

namespace phoenix.cardChanges.data {
    internal class DesignChangeData : VersionedDataComponent {
        private const int cardsPerPage = 4;
        private readonly int maxPages;
        private int page;

        public DesignChangeData(FullSellbackNotice msg) {
            // A null Hidden value does not equal false, so an archetype that lacks the flag is
            // dropped as well.
            var archList = msg.Archetypes.Where(a => a.Attributes.GetAttribute<bool?>(PhoenixAttributes.Hidden).Value == false);
            var cardList = new List<DataComposition>();
            var allCards = Finder.FindOrThrow<Archetypes>();
            foreach(var archetype in archList) {
                var phoenixArch = ((PhoenixCardArchetype)allCards.All[archetype.ArchetypeID]).FullClone();
                phoenixArch.Add(new DesignChangeHints(archetype.Attributes));

                cardList.Add(phoenixArch);
            }
            cardList.Sort((a, b) => SortUtil.SortCardsForCollectionView(a.GetOne<PhoenixCardArchetype>(), b.GetOne<PhoenixCardArchetype>()));

            ChangedCards = cardList;

            // Rounds up: 9 cards at 4 per page gives 3 pages, and an empty list gives 0.
            maxPages = Mathf.CeilToInt(ChangedCards.Count / (float)cardsPerPage);
        }

        internal IList<DataComposition> ChangedCards { get; private set; }

        public int Page {
            get { return page; }
            set {
                var clampedValue = Mathf.Clamp(value, 0, maxPages);
                if(page != clampedValue) {
                    page = clampedValue;
                    markDirty();
                }
            }
        }

        internal bool CanIncrement {
            // With 3 pages, forward paging stops at page 2; with 0 pages, it is never allowed.
            get { return Page < maxPages - 1; }
        }

        internal bool CanDecrement {
            get { return Page > 0; }
        }
    }
}
