/*
 * Wraps a card's cost attributes and exposes them as plain values with defaults: a missing cost or
 * surge cost reads as 0, and a missing suffix or dynamic cost reads as empty text. The mana color
 * cost is copied into two cached lists, one with all colors sorted and one with only the unique
 * colors. Every color accessor refreshes these lists lazily through updateColors, which rebuilds
 * them only when the attribute's version changes. Version sums four of the attribute versions so
 * that subscribers can detect changes.
 */
using System;
using System.Collections.Generic;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.localization;
using phoenix.attributes;
using phoenix.enums;

namespace phoenix.data.Cards
{
    public sealed class CardCostData : DataComponent, IVersionedModel
    {
        private readonly solnerex.core.attributes.IAttribute<int?> cost;
        private readonly solnerex.core.attributes.IAttribute<solnerex.core.localization.LocalizableText> dynamicCost;
        private readonly solnerex.core.attributes.IAttribute<string> energyMod;
        private readonly solnerex.core.attributes.IAttribute<Colors[]> manaCost;
        private readonly solnerex.core.attributes.IAttribute<int?> manaSurgeAttribute;
        private readonly solnerex.core.attributes.IAttribute<solnerex.core.localization.LocalizableText> costSuffixAttribute;

        /// <summary>
        /// The manaCost version the lists were last built from; a mismatch triggers a rebuild.
        /// </summary>
        private ulong colorsVersion;
        private readonly List<Colors> allColors;
        private readonly List<Colors> uniqueColors;

        public CardCostData(solnerex.core.attributes.IHasAttributes attributes)
        {
            cost = attributes.GetAttribute<int?>(PhoenixAttributes.Cost);
            manaCost = attributes.GetAttribute<Colors[]>(PhoenixAttributes.ColorCost);
            dynamicCost = attributes.GetAttribute<solnerex.core.localization.LocalizableText>(PhoenixAttributes.HasDynamicCost);
            energyMod = attributes.GetAttribute<string>(PhoenixAttributes.EnergyMod);
            manaSurgeAttribute = attributes.GetAttribute<int?>(PhoenixAttributes.ManaSurgeBaseCost);
            costSuffixAttribute = attributes.GetAttribute<solnerex.core.localization.LocalizableText>(PhoenixAttributes.CostSuffix);

            allColors = new List<Colors>(2);
            uniqueColors = new List<Colors>(2);
        }

        private CardCostData(CardCostData other)
        {
            cost = other.cost;
            manaCost = other.manaCost;
            dynamicCost = other.dynamicCost;
            energyMod = other.energyMod;
            manaSurgeAttribute = other.manaSurgeAttribute;
            // The clone shares the same attribute objects and the same color list instances as its
            // source.
            allColors = other.allColors;
            uniqueColors = other.uniqueColors;
            costSuffixAttribute = other.costSuffixAttribute;
        }

        public int Cost { get { return cost.Value ?? 0; } }
        public string CostSuffix
        {
            get
            {
                solnerex.core.localization.LocalizableText suffix = costSuffixAttribute.Value;
                // A null suffix gives empty text; otherwise the LocalizableText is converted to a
                // string by its explicit cast.
                return suffix != null ? (string)suffix : string.Empty;
            }
        }

        public solnerex.core.attributes.AttributeColorer.State GetAttributeColorerState()
        {
            return solnerex.core.attributes.AttributeColorer.GetState(cost);
        }

        public int ManaSurgeCost { get { return manaSurgeAttribute.Value ?? 0; } }

        private void updateColors()
        {
            if (manaCost != null && manaCost.Value != null) //If we don't have a valid manaCost, skip
            {
                // An unchanged attribute skips the rebuild, so repeated reads cost only one
                // version comparison.
                if (this.colorsVersion != this.manaCost.Version)
                {
                    this.colorsVersion = this.manaCost.Version;

                    //Clear and store all colors
                    if (this.allColors.Capacity < this.manaCost.Value.Length)
                    {
                        this.allColors.Capacity = this.manaCost.Value.Length;
                    }
                    this.allColors.Clear();
                    foreach(Colors color in this.manaCost.Value)
                    {
                        this.allColors.Add(color);
                    }

                    // Sorting places equal colors next to each other, which the dedup loop below
                    // relies on because it compares only with the last added color. Example: with
                    // X ordered before Y, the cost X, Y, X sorts to X, X, Y and yields the unique
                    // colors X, Y.
                    this.allColors.Sort(ColorsComparer.Default); //Sort is only operating on 1 or 2 items, so the sort is negligible

                    //Store only unique colors
                    this.uniqueColors.Clear();
                    foreach (Colors color in this.allColors)
                    {
                        int lastIndex = this.uniqueColors.Count - 1;
                        if (lastIndex < 0 || this.uniqueColors[lastIndex] != color)
                        {
                            this.uniqueColors.Add(color);
                        }
                    }
                }
            }
            else if (this.allColors.Count > 0)
            {
                this.allColors.Clear();
                this.uniqueColors.Clear();
            }
        }

        /// <summary>Collection of colors in card's cost with no duplicates. Ordered appropriately.</summary>
        /// <remarks>Dependent on card's most recent mana cost. Preferred over looping through ManaCost.</remarks>
        public IList<Colors> UniqueColors
        {
            // Returns the internal list, not a copy, so a later refresh rewrites the contents that
            // a caller holds.
            get
            {
                this.updateColors();
                return this.uniqueColors;
            }
        }

        /// <summary>Collection of colors in card's cost</summary>
        /// <remarks>Dependent on card's most recent mana cost.</remarks>
        public IList<Colors> ManaCost
        {
            get
            {
                this.updateColors();
                return this.allColors;
            }
        }

        public string DynamicCost
        {
            get
            {
                return dynamicCost.Value != null ? dynamicCost.Value.DisplayText : string.Empty;                
            }
        }

        public float EnergyMod
        {
            // Parsed with the invariant culture, so "1.5" reads as 1.5 in every locale. A missing
            // value gives 0, and text that is not a number makes float.Parse throw.
            get { return energyMod.Value != null ? float.Parse(energyMod.Value, System.Globalization.CultureInfo.InvariantCulture) : 0; }
        }

        public solnerex.core.attributes.AttributeColorer.State CostModifiedState
        {
            get { return solnerex.core.attributes.AttributeColorer.GetState(cost); }
        }

        public ulong Version
        {
            // Only cost, manaCost, dynamicCost and manaSurgeAttribute feed the sum, so changes to
            // energyMod or costSuffix leave it unchanged.
            get { return cost.Version + manaCost.Version + dynamicCost.Version + manaSurgeAttribute.Version; }
        }

        /// <summary>Returns number of instances of color in manaCost.</summary>
        public int Count(Colors color)
        {
            this.updateColors();
            int count = 0;
            // Counts over the sorted full list after a refresh; for example, X, X, Y gives
            // Count(X) = 2 and Count(Z) = 0.
            for (int i = 0; i < this.allColors.Count; ++i)
            {
                if (this.allColors[i] == color)
                {
                    ++count;
                }
            }
            return count;
        }

        public override string ToString()
        {
            // Here a missing cost or surge value prints as -1, unlike the properties, which
            // default to 0.
            return string.Format(
                "{0}\n" +
                "  Cost value:{1}\n" +
                "  PowersurgeCost:{2}\n" +
                "  Suffix:{3}\n", 
                base.ToString(), cost.Value ?? -1, manaSurgeAttribute.Value ?? -1, CostSuffix);
        }

        public override DataComponent Clone()
        {
            return new CardCostData(this);
        }
    }
}
