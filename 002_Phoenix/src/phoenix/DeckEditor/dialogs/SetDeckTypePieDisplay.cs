/*
 * Builds the four pie slices of a deck's type breakdown, one per visual card type (attachment,
 * power, spell, unit), each holding that type's share of the deck's total card count, a colour and
 * a label. It overrides hooks of PieDataDisplay. The two dictionaries must be filled by
 * createTypeToItemDicts before createSliceData runs, because getPieSlice reads each slice's colour
 * from typeToColor. Each built slice carries its type, which setLabelTextFromData uses to find the
 * matching label.
 */
using solnerex.core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using phoenix.DeckEditor;
using phoenix.data.deck;
using phoenix.data.Cards;
using phoenix.deckEditor;
using phoenix.enums;

namespace phoenix.DeckEditor.dialogs
{
    public class SetDeckTypePieDisplay : PieDataDisplay
    {
        [SerializeField]
        Text attachmentLabel;
        [SerializeField]
        Text powerLabel;
        [SerializeField]
        Text spellLabel;
        [SerializeField]
        Text unitLabel;

        [SerializeField]
        Color attachmentSliceColor = Color.white;
        [SerializeField]
        Color powerSliceColor = Color.white;
        [SerializeField]
        Color spellSliceColor = Color.white;
        [SerializeField]
        Color unitSliceColor = Color.white;
        
        /// <summary>
        /// The keys of this map decide which slices exist: createSliceData makes one slice per
        /// entry.
        /// </summary>
        Dictionary<VisualCardTypes, Color> typeToColor = new Dictionary<VisualCardTypes, Color>();
        Dictionary<VisualCardTypes, Text> typeToLabel = new Dictionary<VisualCardTypes, Text>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a key that is already present, so this must
        /// run only once per instance.
        /// </summary>
        protected override void createTypeToItemDicts()
        {
            typeToColor.Add(VisualCardTypes.Attachment, attachmentSliceColor);
            typeToColor.Add(VisualCardTypes.Power, powerSliceColor);
            typeToColor.Add(VisualCardTypes.Spell, spellSliceColor);
            typeToColor.Add(VisualCardTypes.Unit, unitSliceColor);

            typeToLabel.Add(VisualCardTypes.Attachment, attachmentLabel);
            typeToLabel.Add(VisualCardTypes.Power, powerLabel);
            typeToLabel.Add(VisualCardTypes.Spell, spellLabel);
            typeToLabel.Add(VisualCardTypes.Unit, unitLabel);
        }
        
        protected override void createSliceData()
        {
            foreach (var kvp in typeToColor)
            {
                pieSliceDatas.Add(getPieSlice(items, kvp.Key));
            }
        }
        
        /// <summary>
        /// Counts copies, not distinct cards. For example, with stacks of 3 units, 2 spells and 5
        /// powers, the unit slice gets sliceCount 3 and fill 3 / 10 = 0.3.
        /// </summary>
        DeckPieSliceData getPieSlice(List<ArchetypeStack> items, VisualCardTypes sliceType)
        {
            float sliceCount = 0f;
            float totalCount = 0f;

            foreach (var item in items)
            {
                var typeData = item.Archetype.CardTypeData;
                var visualType = typeData.GetVisualType();
                if (visualType == sliceType)
                {
                    sliceCount += item.Count;
                }
                totalCount += item.Count;
            }
            // An empty item list gives a fill of 0 instead of dividing 0 by 0.
            float fill = items.Count > 0 ? sliceCount / totalCount : 0;
            return new DeckPieSliceData(fill, sliceCount, typeToColor[sliceType], Colors.Colorless, sliceType);
        }

        protected override void setLabelTextFromData(DeckPieSliceData data)
        {
            var type = data.SliceType;
            // The key is built from the lowercased enum name, so Unit gives
            // "deckbuilder.stats.types.unit", with the slice's item count passed alongside.
            typeToLabel[type].text = L.LT("deckbuilder.stats.types."+type.ToString().ToLower(), data.ItemCount);
        }
    }
}
