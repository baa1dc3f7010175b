/*
 * Presents the user's collection as archetype stacks. On each read of counts or stacks it checks a
 * combined version, and when that has changed it rebuilds every count from the global archetype
 * list and the collection's card totals. The archetype list and the collection are looked up once,
 * at construction. The built counts live in an inner ArchetypeStacks, and a scratch dictionary is
 * reused between rebuilds.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.Extensions.System;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.DeckEditor.wizard;
using phoenix.enums;

namespace phoenix.deckEditor
{
    /// <summary>
    /// The stacks representing all cards that a user has collected.
    /// </summary>
    public sealed class CollectionStacks : IArchetypeStacks
    {
        private readonly ArchetypeStacks data;
        private readonly Collection collection;
        private readonly Archetypes archetypes;

        /// <summary>
        /// Scratch map filled during a rebuild and cleared once its contents are handed to data.
        /// </summary>
        private readonly Dictionary<ArchetypeID, int> tempCounts = new Dictionary<ArchetypeID, int>();

        public CollectionStacks()
        {
            Finder.TryFind(out archetypes);
            Finder.TryFind(out collection);
            data = new ArchetypeStacks(ArchetypeSourceData.Sources.Collection, calculateTotals: false);
        }

        /// <summary>
        /// Combined version seen at the last rebuild; it starts at 0.
        /// </summary>
        private ulong cachedCollection;   // ok, this is lame, but it works for now.

        public ArchetypeSourceData.Sources Source { get { return data.Source; } }

        public ReadOnlyDictionary<ArchetypeID, int> Counts
        {
            get
            {
                updateCounts();
                return data.Counts;
            }
        }

        public IEnumerable<ArchetypeStack> Stacks
        {
            get
            {
                updateCounts();
                return data.Stacks;
            }
        }

        public ReadOnlyDictionary<ArchetypeID, ArchetypeStack> StacksByArchID
        {
            get
            {
                updateCounts();
                return data.StacksByArchID;
            }
        }

        public ReadOnlyDictionary<ArchetypeID, PhoenixCardArchetype> CardsByArchID
        {
            get
            {
                updateCounts();
                return data.CardsByArchID;
            }
        }

        public int TotalCardCount
        {
            get
            {
                updateCounts();
                return data.TotalCardCount;
            }
        }
 
        /// <summary>
        /// Rebuilds only when the summed version differs from the cached one. Each card archetype
        /// gets its collection total, or 0 if it was never collected, so uncollected cards still
        /// appear with a zero count.
        /// </summary>
        private void updateCounts()
        {
            if (cachedCollection != StacksVersion)
            {
                cachedCollection = StacksVersion;
                foreach (var arch in archetypes.All)
                {
                    var pcard = arch.Value as PhoenixCardArchetype;
                    if (pcard == null) continue;
                    var card = pcard.CardTypeData;
                    var rarity = card.Rarity;
                    // Special-rarity cards are left out unless their type is an avatar type.
                    if (rarity == Rarities.Special && card.Rarity != null && !card.CardType.IsAvatarType())
                        continue;

                    CardCount cardCount;
                    var newCount = collection.CardCounts.TryGetValue(arch.Key, out cardCount) ? cardCount.Total : 0;

                    tempCounts.Add(arch.Key, newCount);
                }
                arbitrarilyAddBasicRunes(tempCounts);

                // Replaces all counts in one call; the scratch map is then emptied for the next
                // rebuild.
                data.SetAllCounts(tempCounts);
                tempCounts.Clear();
            }
        }

        /// <summary>
        /// Gives every basic mana archetype, premium and non-premium alike, a count of 200 whatever
        /// the collection holds.
        /// </summary>
        private static void arbitrarilyAddBasicRunes(Dictionary<ArchetypeID, int> tempCounts)
        {
            var runes = new BasicMana();

            foreach (var kvp in runes.NonPremium)
            {
                foreach (var id in kvp.Value)
                {
                    tempCounts.Add(id, 200);
                }
            }

            foreach (var kvp in runes.Premium)
            {
                foreach (var id in kvp.Value)
                {
                    tempCounts.Add(id, 200);
                }
            }
        }

        /// <summary>
        /// Sum of the inner stacks', collection's and archetype list's versions; updateCounts
        /// compares this sum with its cached value.
        /// </summary>
        public ulong StacksVersion
        {
            get { return data.StacksVersion + collection.Version + archetypes.Version; }
        }

        public ulong CountsVersion
        {
            get { return data.CountsVersion + collection.Version + archetypes.Version; }
        }
    }
}
