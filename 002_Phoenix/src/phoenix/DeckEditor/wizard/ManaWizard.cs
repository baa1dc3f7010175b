/*
 * Adjusts the mana cards in a deck to fit the colors and size of its other cards. RunBasic sizes
 * the mana share from the format limits, splits it across colors by weight and sets one basic mana
 * card per color. It can also run without writing, only reporting whether it would change
 * anything. RunAdvanced first sets the counts of advanced mana cards taken from an available pool,
 * then applies the basic pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using deckeditor.data;
using solnerex.core.archetypes;
using phoenix.data;
using phoenix.deckEditor;
using phoenix.enums;
using UnityEngine;

namespace phoenix.DeckEditor.wizard
{
    public class ManaWizard
    {
        public readonly BasicMana BasicMana = new BasicMana();
        private readonly int formatSize;
        private readonly int minWhenBelowSize;
        private readonly int maxFormatSize;

        /// <summary>
        /// formatSize is the target deck size, minWhenBelowSize caps the mana added when the deck
        /// falls short of it, and maxFormatSize bounds the deck from above.
        /// </summary>
        public ManaWizard(int formatSize, int minWhenBelowSize, int maxFormatSize)
        {
            this.formatSize = formatSize;
            this.minWhenBelowSize = minWhenBelowSize;
            this.maxFormatSize = maxFormatSize;
        }

        public void RunAdvanced(ArchetypeStacks deckStacks, bool onlyCircles, IArchetypeStacks available)
        {
            var availableAdvMana = DeckCounter.AdvancedMana(available.Stacks);
            // Per-card cap: 4 normally; with onlyCircles, 2 when the deck's non-mana cards span
            // four colors and 1 when they span five.
            var max = 4;

            var nonManaColors = DeckCounter.Colors(DeckCounter.NonMana(deckStacks.Stacks));

            if (onlyCircles)
            {
                availableAdvMana = availableAdvMana.Where(x => circles.Contains(x.Archetype.ArchetypeID));

                if (nonManaColors.Count == 4) max = 2;
                else if (nonManaColors.Count == 5) max = 1;
            }

            foreach (var stack in availableAdvMana)
            {
                var cardColors = stack.Archetype.CardColorsData;
                // Cards that are colorless or wholly within the deck's colors get min(available,
                // cap) copies; every other card is removed from the deck.
                if (cardColors.First() == Colors.Colorless || cardColors.IsSubsetOf(nonManaColors))
                {
                    deckStacks.SetCount(stack.Archetype.ArchetypeID, Mathf.Min(stack.Count, max));
                }
                else
                {
                    deckStacks.RemoveStack(stack.Archetype.ArchetypeID);
                }
            }

            RunBasic(deckStacks, true);
        }

        /// <summary>
        /// Archetype IDs that the onlyCircles filter keeps.
        /// </summary>
        private static readonly HashSet<ArchetypeID> circles = new HashSet<ArchetypeID>
        {
            new ArchetypeID("b64d3e62-e3a1-451d-9a75-b0f5cd91d00b"), new ArchetypeID("daabb759-cca9-4394-a5fe-c9e42bd27701"), new ArchetypeID("796785e5-2408-472b-83f7-d7ae8da4f434"),
            new ArchetypeID("5e0f3151-239b-4962-a4b4-002b32cfe7c5"), new ArchetypeID("9ef7663e-da54-45eb-8e1d-fb4d00fb94f0"), new ArchetypeID("17a4d711-e4cf-4147-a92f-567a61202249"),
            new ArchetypeID("7cf5d303-1ea5-44eb-8c8b-89ec29055434"), new ArchetypeID("8f284b8d-c061-4299-bd1d-b7cc1e232eaf"), new ArchetypeID("def5a318-cfa8-4eaa-9317-7dc1e5905119"),
            new ArchetypeID("ba22b846-bea8-4c95-85ca-27e0cc40ff61")
        };

        public bool RunBasic(ArchetypeStacks deckStacks, bool applyToDeck)
        {
            var modified = false;
            var nonBasicMana = DeckCounter.NonBasicMana(deckStacks.Stacks);
            var nonBasicManaCount = DeckCounter.Count(nonBasicMana);

            // A deck with no non-basic-mana cards is left alone and false is returned.
            if (nonBasicManaCount > 0)
            {
                // Mana wanted, minus the advanced mana already counted among the non-basic cards,
                // floored at 0.
                var manaCount = Mathf.Max(0, DeckCounter.ManaCount(nonBasicMana, formatSize) - DeckCounter.Count(DeckCounter.AdvancedMana(nonBasicMana)));
                // Example with formatSize 50: 30 cards plus 15 mana falls short, so mana becomes
                // min(minWhenBelowSize, 20). Past maxFormatSize, mana is cut to fill exactly to
                // that size, or to 0 if the cards alone exceed it.
                if (nonBasicManaCount + manaCount < formatSize)
                {
                    manaCount = Mathf.Min(minWhenBelowSize, formatSize - nonBasicManaCount);
                }
                else if (nonBasicManaCount + manaCount >= maxFormatSize)
                {
                    var diff = maxFormatSize - nonBasicManaCount;
                    manaCount = diff >= 0 ? maxFormatSize - nonBasicManaCount : 0;
                }
                // Each color's share is its weight times the mana count, rounded.
                var manaAmounts = new Dictionary<Colors, int>(ColorsComparer.Default);
                foreach (var color in DeckCounter.Colors(nonBasicMana))
                    manaAmounts[color] = Mathf.RoundToInt(DeckCounter.Weight(nonBasicMana, color) * manaCount);
                
                if (manaAmounts.Any())
                {
                    // Rounding correction: while the total is over, the first color holding the
                    // highest value loses one; while it is under, that color gains one. Two colors
                    // at 0.5 of 15 both round to 8, then one drops to 7.
                    while (manaAmounts.Values.Sum() > manaCount)
                    {
                        var max = manaAmounts.Values.Max();
                        foreach (var kvp in manaAmounts)
                        {
                            if (kvp.Value == max)
                            {
                                manaAmounts[kvp.Key] = kvp.Value - 1;
                                break;
                            }
                        }
                    }
                    
                    while (manaAmounts.Values.Sum() < manaCount)
                    {
                        var max = manaAmounts.Values.Max();
                        foreach (var kvp in manaAmounts)
                        {
                            if (kvp.Value == max)
                            {
                                manaAmounts[kvp.Key] = kvp.Value + 1;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // When no colors are found, all basic mana goes to Fire.
                    manaAmounts[Colors.Fire] = manaCount;
                }
                
                // Every color that has a basic mana card is visited, so colors with no share are
                // set to 0 and their stack is removed.
                foreach (Colors color in Enum.GetValues(typeof(Colors)))
                {
                    var premium = BasicMana.Premium.ContainsKey(color);
                    var mana = premium ? BasicMana.Premium : BasicMana.NonPremium;
                    if (mana.ContainsKey(color))
                    {
                        // Premium colors use a random one of their archetypes; non-premium colors
                        // always use the first.
                        var randArchIndex = premium ? UnityEngine.Random.Range(0, mana[color].Count) : 0;
                        ArchetypeID manaID = mana[color][randArchIndex];
                        var weightedValue = manaAmounts.ContainsKey(color) ? manaAmounts[color] : 0;
                        modified = setDeckCount(deckStacks, applyToDeck, modified, manaID, weightedValue);
                    }
                }
            }
            return modified;
        }

        /// <summary>
        /// Sets or removes the stack only when applyToDeck is true. modified becomes true whenever
        /// the current count differs, and it stays true once any color has differed.
        /// </summary>
        private static bool setDeckCount(ArchetypeStacks deckStacks, bool applyToDeck, bool modified, ArchetypeID manaID, int weightedValue)
        {
            if (!deckStacks.Counts.ContainsKey(manaID) || deckStacks.Counts[manaID] != weightedValue)
            {
                if (applyToDeck)
                {
                    if (weightedValue > 0)
                    {
                        deckStacks.SetCount(manaID, weightedValue);
                    }
                    else
                    {
                        deckStacks.RemoveStack(manaID);
                    }
                }
                modified = true;
            }
            return modified;
        }
    }
}
