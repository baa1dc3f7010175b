/*
 * Pairs a card's data composition with its on-screen rectangle.
 */
using solnerex.core.data.composition;

namespace phoenix.UI.MOZ
{
	public class MozSource
	{
		public DataComposition Card;
		public ScreenRect Rect;

		public MozSource(DataComposition card, ScreenRect rect)
		{
			Card = card;
			Rect = rect;
		}
	}
}
