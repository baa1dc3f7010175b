/*
 * Holds one pie slice's values. FillAmount starts as a fraction for the slice, but PieDataDisplay
 * later overwrites it with the running total, so it does not stay the same.
 */
using phoenix.enums;
using UnityEngine;

namespace phoenix.DeckEditor.dialogs
{
	public class DeckPieSliceData
	{
		public float FillAmount;
		public float ItemCount;
		public Color SliceColor;
		public Colors SliceDeckColorType = Colors.Colorless;
		public VisualCardTypes SliceType = VisualCardTypes.Invalid;

		public DeckPieSliceData (float fillAmount, float itemCount, Color sliceColor, Colors sliceDeckColorType, VisualCardTypes sliceType)
		{
			FillAmount = fillAmount;
			ItemCount = itemCount;
			SliceColor = sliceColor;
			SliceType = sliceType;
			SliceDeckColorType = sliceDeckColorType;
		}
	}
}
