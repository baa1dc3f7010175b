/*
 * Draws one card-type slice of a deck-statistics pie chart. Every card in the list counts toward
 * the total, and the cards whose visual type matches the configured type form the slice. The share
 * becomes start and end angles on the slice material, chained from the previous slice's end angle,
 * and a localized label receives the count.
 */
using solnerex.core.data.composition;
using phoenix.enums;
using System;
using System.Collections.Generic;
using UnityEngine;
using phoenix.deckEditor;
using phoenix.data.Cards;

namespace phoenix.DeckEditor.dialogs
{
    public class DeckTypePieSliceRenderer : DeckStatsPieSliceRenderer
    {
        [SerializeField]
        private VisualCardTypes sliceType = VisualCardTypes.Power;

        /// <summary>
        /// Both counters are recomputed from zero on each call and keep only the last result.
        /// </summary>
        private float cardsOfTypeInDeck;
        private float cardsTotal = 0;

        public override void SetFillAmount(List<DataComposition> items, float previousEndingRadians, bool initialPieSlice)
        {
            {
                if(items == null)
                {
                    throw new ArgumentNullException("items");
                }

                cardsOfTypeInDeck = 0;
                cardsTotal = 0;

                foreach(var item in items)
                {
                    ArchetypeStack stack = item.GetOne<ArchetypeStack>();
                    var cardType = stack.Archetype.GetOne<CardTypeData>();
                    // Cards are grouped by their visual type rather than their raw card type.
                    VisualCardTypes type = cardType.GetVisualType();

                    if (type == sliceType)
                    {
                        cardsOfTypeInDeck += (int)stack.Count;
                    }

                    // Unlike the colour slice, mana cards are not excluded here, so the total
                    // covers the whole list.
                    cardsTotal += (int)stack.Count;
                }
                // The share is 0 for an empty list. Otherwise it is the matching count over the
                // total, so 10 power cards out of 40 give 0.25.
                float slicePercentage = items.Count > 0 ? (float)cardsOfTypeInDeck / (float)cardsTotal : 0;

                if (initialPieSlice)
                {
                    startingRadians = Mathf.PI; // 12 O'clock
                    // Starting at π, a share of 0.25 ends at Deg2Rad × (180 - 90) = π/2.
                    EndingRadians = Mathf.Deg2Rad * (180 - 360 * slicePercentage);
                }
                else
                {
                    startingRadians = previousEndingRadians;
                    // The previous slice's end angle becomes this slice's start, so slices must be
                    // set in drawing order.
                    EndingRadians = previousEndingRadians - Mathf.Deg2Rad * (360 * slicePercentage);
                }

                // Without a material, the angles are still computed and returned through
                // EndingRadians, but nothing is drawn and only a warning is logged.
                if(imageMaterial != null)
                {
                    imageMaterial.SetFloat("_StartingAngle", startingRadians);
                    imageMaterial.SetFloat("_EndingAngle", EndingRadians);
                }
                else
                {
                    Debug.LogWarningFormat("imageMaterial is null");
                }

                // The key is built from the lower-cased type name, for example
                // deckbuilder.stats.types.power, and the count is passed to the localizer as an
                // argument.
                var lockey = L.LT(string.Format("deckbuilder.stats.types.{0}", sliceType.ToString().ToLower()), cardsOfTypeInDeck);
                CountLabel.text = lockey;
            }
        }
    }
}
