/*
 * Splits the deck's non-mana cards by color into pie slices, one for each color in the color
 * table. Each slice gets its count and a fill fraction, and each color's label shows the localized
 * color name with its count.
 */
using System.Collections.Generic;
using solnerex.core.localization;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.deckEditor;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;
namespace phoenix.DeckEditor.dialogs
{
	public class SetDeckColorPieDisplay : PieDataDisplay
	{
		[SerializeField]
		Text fireLabel;
		[SerializeField]
		Text timeLabel;
		[SerializeField]
		Text justiceLabel;
		[SerializeField]
		Text primalLabel;
		[SerializeField]
		Text shadowLabel;
		[SerializeField]
		Text neutralLabel;

		[SerializeField]
		Color fireSliceColor = Color.white;
		[SerializeField]
		Color timeSliceColor = Color.white;
		[SerializeField]
		Color justiceSliceColor = Color.white;
		[SerializeField]
		Color primalSliceColor = Color.white;
		[SerializeField]
		Color shadowSliceColor = Color.white;
		[SerializeField]
		Color neutralSliceColor = Color.white;

		private Dictionary<Colors, Color> typeToColor = new Dictionary<Colors, Color>();
		private Dictionary<Colors, Text> typeToLabel = new Dictionary<Colors, Text>();
		/// <summary>
		/// Called only once by the base class, which matters because Dictionary.Add throws if a key
		/// is added twice.
		/// </summary>
		protected override void createTypeToItemDicts ()
		{
			typeToColor.Add(Colors.Fire, fireSliceColor);
			typeToColor.Add(Colors.Time, timeSliceColor);
			typeToColor.Add(Colors.Justice, justiceSliceColor);
			typeToColor.Add(Colors.Primal, primalSliceColor);
			typeToColor.Add(Colors.Shadow, shadowSliceColor);
			typeToColor.Add(Colors.Colorless, neutralSliceColor);
			typeToLabel.Add(Colors.Fire, fireLabel);
			typeToLabel.Add(Colors.Time, timeLabel);
			typeToLabel.Add(Colors.Justice, justiceLabel);
			typeToLabel.Add(Colors.Primal, primalLabel);
			typeToLabel.Add(Colors.Shadow, shadowLabel);
			typeToLabel.Add(Colors.Colorless, neutralLabel);
		}

		protected override void createSliceData ()
		{
			foreach (var colorToSlice in typeToColor) {
				pieSliceDatas.Add(getPieSlice(items, colorToSlice.Key));
			}
		}

		protected override void sortSliceData ()
		{
			// Orders slices by the color enum value rather than by size, so slice positions stay
			// fixed as counts change.
			pieSliceDatas.Sort(pieSliceColorSort);
		}

		private int pieSliceColorSort (DeckPieSliceData x, DeckPieSliceData y)
		{
			return x.SliceDeckColorType.CompareTo(y.SliceDeckColorType);
		}

		/// <summary>
		/// A card with several colors counts once for each of its colors in the total, so fills add
		/// up across colors. For example, two Fire-Time cards and two Fire cards give a total of 6,
		/// with Fire at 4/6 and Time at 2/6.
		/// </summary>
		private DeckPieSliceData getPieSlice (List<ArchetypeStack> items, Colors sliceType)
		{
			float itemsOfSliceType = 0;
			float totalItems = 0;
			foreach (var stack in items) {
				var colorData = stack.Archetype.CardColorsData;
				var cardTypeData = stack.Archetype.CardTypeData;
				if (!cardTypeData.IsMana) { // dont factor in mana. this is a a result of attempt to ignore when there is a colorless mana false color lock.
					if (colorData.Has(sliceType)) {
						itemsOfSliceType += stack.Count;
					}
					//dont want a mid game event with some colored cards but no color fixing to break this calc
					var count = colorData.Count > 0 ? stack.Count * colorData.Count : stack.Count;
					totalItems += count;
				} 
			}
			// With no non-mana cards the total stays 0, and the fill is set to 0 instead of
			// dividing by zero.
			var fillAmount = totalItems > 0 ? itemsOfSliceType / totalItems : 0;
			return new DeckPieSliceData(fillAmount, itemsOfSliceType, typeToColor[sliceType], sliceType, VisualCardTypes.Invalid);
		}

		protected override void setLabelTextFromData (DeckPieSliceData data)
		{
			// The localization key is built from the enum name, so renaming a Colors value needs a
			// matching text key.
			var cardType = L.LT(string.Format("enum.phoenix.enums.Colors.{0}", data.SliceDeckColorType.ToString()));
			typeToLabel[data.SliceDeckColorType].text = string.Format("{0} ({1})", cardType, data.ItemCount);
		}
	}
}
