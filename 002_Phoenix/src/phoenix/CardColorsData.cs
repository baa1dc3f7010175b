/*
 * Exposes a card's colors, read from its ColorList attribute, as color data. ColorList returns the
 * raw array, and the update override builds a sorted list, using Colorless when the card has no
 * colors.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.data.providers;
using phoenix.attributes;
using phoenix.enums;
using UnityEngine;

namespace phoenix
{
    public sealed class CardColorsData : ColorsData
    {
        private readonly IAttribute<Colors[]> attribute;
        
        public CardColorsData(IHasAttributes attributes)
        {
            attribute = attributes.GetAttribute<Colors[]>(PhoenixAttributes.ColorList);
        }

        /// <summary>
        /// Used by Clone; the copy reads the same attribute object as the source.
        /// </summary>
        private CardColorsData(CardColorsData other)
        {
            this.attribute = other.attribute;
        }

        /// <summary>
        /// Returns the raw attribute value, unsorted; a null value gives the shared empty array
        /// rather than Colorless.
        /// </summary>
        public Colors[] ColorList { get { return attribute.Value ?? emptyColors; } }

        private static readonly Colors[] emptyColors = new Colors[0];
        
        public override ulong Version
        {
            get { return attribute.Version; }
        }

        /// <summary>
        /// Builds colorList in ascending order by insertion: values 3 then 1 give [3], then 1 is
        /// inserted before 3, giving [1, 3]. A color equal to the current last element is skipped.
        /// </summary>
        protected override void callBaseUpdateColorsInstead()
        {
            var colors = attribute.Value;
            if (colors == null || colors.Length == 0)
                colorList.Add(Colors.Colorless);
            else
            {
                foreach (var color in colors)
                {
                    var roffset = colorList.Count - 1;
                    if (roffset < 0 || colorList[roffset] < color)
                    {
                        colorList.Add(color);
                    }
                    else
                    {
                        for (var i = 0; i <= roffset; i++)
                        {
                            if (colorList[i] > color)
                            {
                                colorList.Insert(i, color);
                                break;
                            }
                        }
                    }
                }
            }
        }

        public override DataComponent Clone()
        {
            return new CardColorsData(this);
        }
    }
}
