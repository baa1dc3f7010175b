/*
 * Draws one colour's slice of a deck-statistics pie chart. It counts the non-mana cards of the
 * target colour against all non-mana cards, turns that share into start and end angles on the
 * slice material, and writes a localized colour label with the count. Slices are chained: each
 * call takes the end angle left by the slice drawn before it.
 */
using solnerex.core.data.composition;
using phoenix.enums;
using UnityEngine;
using System.Collections.Generic;
using phoenix.deckEditor;
using phoenix.data.Cards;

namespace phoenix.DeckEditor.dialogs
{
    public class DeckColorPieSliceRenderer : DeckStatsPieSliceRenderer
    {
        [SerializeField]
        private Colors targetColor = Colors.Fire;

        /// <summary>
        /// Both counters are reset on every call, so they only hold the result of the most recent
        /// SetFillAmount.
        /// </summary>
        private float cardsOfTypeInDeck;
        private float cardsTotal = 0;

        public override void SetFillAmount(List<DataComposition> items, float previousEndingRadians, bool initialPieSlice)
        {
            {
                cardsOfTypeInDeck = 0;
                cardsTotal = 0;
                foreach (var item in items)
                {
                    ArchetypeStack stack = item.GetOne<ArchetypeStack>();
                    CardColorsData colors = stack.Archetype.GetOne<CardColorsData>();
                    var cardType = stack.Archetype.GetOne<CardTypeData>();
                    // Mana cards are left out of both the numerator and the total, so the share is
                    // taken over non-mana cards only.
                    if (!cardType.IsMana)
                    {
                        // A card counts toward every renderer whose target colour it has.
                        if (colors.Has(targetColor))
                        {
                            cardsOfTypeInDeck += (int)stack.Count;
                        }

                        cardsTotal += (int)stack.Count;
                    }

                }
                // When the list is empty or holds only mana cards, the share is 0 instead of
                // dividing by zero.
                float slicePercentage = items.Count > 0 && cardsTotal > 0 ? cardsOfTypeInDeck / cardsTotal : 0;


                if (initialPieSlice)
                {
                    startingRadians = Mathf.PI; // 12 O'clock
                    // Angles decrease as the pie fills. For example, a share of 0.25 gives 180 -
                    // 90 = 90 degrees, which is π/2, a quarter turn from the start at π.
                    EndingRadians = Mathf.Deg2Rad * (180 - 360 * slicePercentage);
                }
                else
                {
                    startingRadians = previousEndingRadians;
                    // A later slice continues from the previous slice's end angle. Starting at π/2
                    // with a share of 0.5 ends at π/2 - π = -π/2.
                    EndingRadians = previousEndingRadians - Mathf.Deg2Rad * (360 * slicePercentage);
                }


                imageMaterial.SetFloat("_StartingAngle", startingRadians);
                imageMaterial.SetFloat("_EndingAngle", EndingRadians);

                // The colour name comes from a localization key built from the enum value, and the
                // label reads as "<name> (<count>)".
                var colorName = L.LT(string.Format("enum.phoenix.enums.Colors.{0}", targetColor.ToString()));
                CountLabel.text = string.Format("{0} ({1})", colorName, cardsOfTypeInDeck);
            }
        }
    }
}
