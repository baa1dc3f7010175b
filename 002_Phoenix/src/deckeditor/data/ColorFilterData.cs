/*
 * Decides whether a card passes a color filter built from selected Colors values. Matches first
 * rebuilds a cache when the filter's Version changes, splitting the selection into plain colors
 * and a MultiRune flag. It then compares the card's ColorsData against that cache. An empty
 * selection lets every card through, while a card with no color data fails any non-empty
 * selection.
 */
using System;
using System.Collections.Generic;
using deckeditor.data;
using solnerex.core.attributes;
using phoenix.data;
using phoenix.enums;

namespace deckeditor.data
{
    public sealed class ColorFilterData : EnumFilterData<Colors>
    {
        /// <summary>
        /// Holds the selected colors other than MultiRune, rebuilt whenever cachedVersion falls
        /// behind Version.
        /// </summary>
        private readonly List<Colors> cachedColors = new List<Colors>();
        private ulong cachedVersion;
        /// <summary>
        /// True when MultiRune is among the selected values; it is set together with cachedColors.
        /// </summary>
        private bool containsMultiRune = false;

        public ColorFilterData() : base(ColorsComparer.Default)
        {
        }

        public override bool Matches(PhoenixCardArchetype card)
        {
            // The cache is refreshed only on a version change, so a selection edit must raise
            // Version before Matches sees it.
            if (cachedVersion != Version)
            {
                cachedVersion = Version;
                cachedColors.Clear();
                containsMultiRune = false;
                foreach (Colors color in SelectedValues)
                {
                    if (color != Colors.MultiRune) {
                        cachedColors.Add(color);
                    }
                    else {
                        containsMultiRune = true;
                    }
                }
            }

            bool anyColorMatches = true;

            if (SelectedValues.Count > 0)
            {
                ColorsData cardColors = card.CardColorsData;
                if (cardColors != null)
                {
                    // Handle multi-color contains
                    if (containsMultiRune)
                    {
                        // With MultiRune selected: alone, any multi-color card matches; with Fire,
                        // a multi-color card containing Fire matches; with Fire and Time, only a
                        // card whose colors are exactly Fire and Time matches, since its count
                        // must be 2 and both colors must lie in the set.
                        if (cachedColors.Count == 0)
                        {
                            anyColorMatches = cardColors.IsMultiColor;
                        }
                        else if (cachedColors.Count == 1)
                        {
                            // Any single color with multi color
                            anyColorMatches = cardColors.IsMultiColor && cardColors.IsSupersetOf(cachedColors);
                        }
                        else
                        {
                            // Exactly the specified colors only
                            anyColorMatches = cardColors.Count == cachedColors.Count && cardColors.IsSubsetOf(cachedColors);
                        }
                    }
                    else
                    {
                        // Without MultiRune, selecting Fire alone passes a Fire/Shadow card
                        // through the superset test. Selecting Fire and Time passes only cards
                        // whose colors all lie in {Fire, Time}, plus colorless cards.
                        if (cachedColors.Count == 1 && cardColors.IsMultiColor)
                        {
                            // One color selected: a multi-color card matches when it contains that color
                            anyColorMatches = cardColors.IsSupersetOf(cachedColors);
                        }
                        else
                        {
                            // Otherwise all of the card's colors must be selected, or the card must be colorless
                            anyColorMatches = cardColors.IsSubsetOf(cachedColors) || cardColors.IsColorless;
                        }
                    }
                }
                else
                {
                    anyColorMatches = false;
                }
            }
            return anyColorMatches;
        }
    }

}
