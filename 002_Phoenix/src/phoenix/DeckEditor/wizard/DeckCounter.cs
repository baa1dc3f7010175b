/*
 * Extension methods that summarise a deck given as archetype stacks. The filters split stacks on
 * whether the card type is Power and on the advanced-mana flag. Every sum weights each stack by
 * its Count. ManaCount chains AverageCost, ManaMod and the non-Power card count into a suggested
 * number of Power cards for a given format size. Weight gives each colour a share from its pips
 * and the number of colours in use.
 */
using phoenix.data;
using phoenix.data.Cards;
using phoenix.deckEditor;
using phoenix.enums;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace phoenix.DeckEditor.wizard
{
    static class DeckCounter
    {
        public static int Count(this IEnumerable<ArchetypeStack> stacks)
        {
            return stacks.Sum(x => x.Count);
        }

        /// <summary>
        /// Keeps only stacks whose card type is not Power.
        /// </summary>
        public static IEnumerable<ArchetypeStack> NonMana(this IEnumerable<ArchetypeStack> stacks)
        {
            return stacks.Where(x => x.Archetype.CardTypeData.CardType.Value != CardTypes.Power);
        }

        /// <summary>
        /// Keeps non-Power stacks plus Power stacks flagged as advanced mana, so only Power stacks
        /// without the flag are dropped.
        /// </summary>
        public static IEnumerable<ArchetypeStack> NonBasicMana(this IEnumerable<ArchetypeStack> stacks)
        {
            return stacks.Where(x => x.Archetype.CardTypeData.CardType.Value != CardTypes.Power || x.Archetype.CardTypeData.IsAdvancedMana);
        }

        public static IEnumerable<ArchetypeStack> Mana(this IEnumerable<ArchetypeStack> stacks)
        {
            return stacks.Where(x => x.Archetype.CardTypeData.CardType.Value == CardTypes.Power);
        }

        public static IEnumerable<ArchetypeStack> AdvancedMana(this IEnumerable<ArchetypeStack> stacks)
        {
            return stacks.Mana().Where(x => x.Archetype.CardTypeData.IsAdvancedMana);
        }

        /// <summary>
        /// Total EnergyMod over all cards: each stack's per-card EnergyMod times its Count.
        /// </summary>
        public static float ManaMod(this IEnumerable<ArchetypeStack> stacks)
        {
            return stacks.Sum(x => x.Archetype.CardCostData.EnergyMod * x.Count);
        }

        public static float NonManaWithManaMod(this IEnumerable<ArchetypeStack> stacks)
        {
            // Count here resolves to this class's Count, so this is the number of non-Power cards,
            // not stacks, less the ManaMod of every stack passed in.
            return NonMana(stacks).Count() - ManaMod(stacks);
        }

        public static float AverageCost(this IEnumerable<ArchetypeStack> stacks)
        {
            return (float)stacks.Sum(x => x.Archetype.CardCostData.Cost * x.Count) / Count(stacks);
        }

        public static float ManaWithManaMod(this IEnumerable<ArchetypeStack> stacks)
        {
            // Scales the effective non-mana count by a ratio rising linearly from 0.5 at average
            // cost 2 or less to 0.8 at 5 or more; at average cost 3.5 the ratio is 0.65.
            return Mathf.Lerp(0.5f, 0.8f, Mathf.Clamp01((AverageCost(stacks) - 2) / 3)) * NonManaWithManaMod(stacks);
        }

        public static int TotalPipCount(this IEnumerable<ArchetypeStack> stacks)
        {
            return stacks.Sum(x => x.Archetype.CardCostData.ManaCost.Count * x.Count);
        }

        public static int PipCount(this IEnumerable<ArchetypeStack> stacks, Colors color)
        {
            return stacks.Sum(x => x.Archetype.CardCostData.Count(color) * x.Count);
        }

        /// <summary>
        /// Union of UniqueColors over every stack's cost, ignoring stack counts, so each colour
        /// appears once.
        /// </summary>
        public static IList<Colors> Colors(this IEnumerable<ArchetypeStack> stacks)
        {
            return stacks.Select(x => x.Archetype.CardCostData)
                         .Aggregate(new HashSet<Colors>(ColorsComparer.Default),
                                    (acc, x) => { acc.NonAllocatingUnionWith(x.UniqueColors); return acc; }).ToList();
        }

        public static float Weight(this IEnumerable<ArchetypeStack> stacks, Colors color)
        {
            // Averages the colour's share of all pips with an even share per colour: 18 of 30 pips
            // over 2 colours gives 0.5 * (0.6 + 0.5) = 0.55.
            return 0.5f * ((float)PipCount(stacks, color) / TotalPipCount(stacks)
                 + 1f / Colors(stacks).Count());
        }

        public static int ManaCount(this IEnumerable<ArchetypeStack> stacks, int formatSize)
        {
            // Rounded suggestion: the scaled effective count minus ManaMod.
            var idealManaCount = Mathf.RoundToInt(ManaWithManaMod(stacks) - ManaMod(stacks));
            var he = NonMana(stacks).Count();
            var restMana = formatSize - (idealManaCount + he);
            // A miss of exactly one against the format size is absorbed: 25 non-Power cards at
            // average cost 3.5 give 16, and 40 - (16 + 25) = -1 lowers it to 15.
            if (Mathf.Abs(restMana) == 1)
            {
                idealManaCount += restMana;
            }
            // Never suggests fewer than half the non-Power cards, rounded up; in that example
            // max(13, 15) = 15.
            return Mathf.Max(Mathf.CeilToInt(0.5f * he), idealManaCount);
        }
    }
}
