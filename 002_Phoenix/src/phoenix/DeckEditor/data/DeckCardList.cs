/*
 * Builds two lookups keyed by archetype ID for a deck: cards in the player's collection and cards
 * in the deck's general pile. Each entry is a cloned archetype composition with a CountData
 * attached. Collection entries skip archetypes that cannot be found and ones that are not cards.
 * The deck's counts are then taken out of the matching collection entries, and entries that reach
 * zero are dropped, so CollectionCards lists only copies not already in the deck.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using deckeditor.data;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.localization;
using solnerex.core.settings.serverSettings.definitions;
using phoenix;
using phoenix.CardView;
using phoenix.data;
using phoenix.DeckEditor.composition;
using phoenix.DeckEditor.dialogs;
using phoenix.deckEditor;
using phoenix.deckeditor.data;
using phoenix.enums;
using phoenix.preferences;
using phoenix.UI.globalNav;
using phoenix.UI.itemlist;
using UnityEngine;

namespace phoenix.deckeditor.data
{
    public class DeckCardList
    {
        public Dictionary<ArchetypeID, object> CollectionCards { get; private set; }
        public Dictionary<ArchetypeID, object> DeckCards { get; private set; }

        public DeckCardList(DeckComponent deck)
        {
            var collection = Finder.FindOrThrow<Collection>();
            var archetypes = Finder.FindOrThrow<Archetypes>();

            CollectionCards = new Dictionary<ArchetypeID, object>();
            var cardStacks = new ReadOnlyVersionedList<ArchetypeID>(collection.CardCounts.Keys);
            for (int i = 0; i < cardStacks.Count; i++)
            {
                var archId = cardStacks[i];
                ArchetypeComponent archetype;
                archetypes.All.TryGetValue(archId, out archetype);
                if (archetype == null)
                {
                    continue;
                }
                if (!CardUtil.IsCard(archetype))
                {
                    continue;
                }
                // The count is added to a clone rather than to the archetype's own composition.
                var composition = archetype.Composition.Clone();
                var countValue = collection.CardCounts[archId].Total;
                var countData = new CountData(countValue);
                composition.Add(countData);
                CollectionCards.Add(archId, composition);
            }

            DeckCards = new Dictionary<ArchetypeID, object>();
            // The deck must contain a pile named GeneralPile, since the indexer is used directly.
            var generalPile = deck.Piles["GeneralPile"];
            foreach (var pair in generalPile)
            {
                ArchetypeComponent archetype;
                if (archetypes.All.TryGetValue(pair.Key, out archetype))
                {
                    var composition = archetype.Composition.Clone();
                    composition.Add(new CountData(pair.Value));
                    DeckCards.Add(pair.Key, composition);
                }
                else
                {
                    // An archetype that cannot be found is logged and left out of DeckCards, so it
                    // subtracts nothing from the collection.
                    var message = String.Format("Deck {0} contains unfound archetype {1}", deck.Name, pair.Key);
                    Debug.LogError(message);
                }
            }

            // Remove cards from the collection
            List<ArchetypeID> zeroCardArchs = new List<ArchetypeID>();
            foreach (var entry in DeckCards)
            {
                object obj;
                if (CollectionCards.TryGetValue(entry.Key, out obj))
                {
                    var collComposition = (DataComposition)obj;
                    var collCount = collComposition.GetOne<CountData>();
                    var deckCount = ((DataComposition)entry.Value).GetOne<CountData>();
                    // Subtracts one for each copy in the deck and stops at zero. For example,
                    // owning 3 with 2 in the deck leaves 1, while owning 2 with 3 in the deck
                    // stops at 0 and marks the entry for removal.
                    for (int i = 0; i < deckCount.Count; i++)
                    {
                        collCount.SetCount(collCount.Count - 1);
                        if (collCount.Count <= 0)
                        {
                            zeroCardArchs.Add(entry.Key);
                            break;
                        }
                    }
                }
            }
            // IDs that reached zero are removed from CollectionCards in a second pass, after
            // counting is done.
            for (int i = 0; i < zeroCardArchs.Count; i++)
            {
                CollectionCards.Remove(zeroCardArchs[i]);
            }
        }
    }
}
