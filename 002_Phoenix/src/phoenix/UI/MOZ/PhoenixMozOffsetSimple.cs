/*
 * Shifts a content's screen position by a serialized offset. The offset is either added directly
 * or scaled by the width and height of the source's current screen rect.
 */
using UnityEngine;
using solnerex.core.ui.moz;

namespace phoenix.UI.MOZ
{
	public class PhoenixMozOffsetSimple : MonoBehaviour, IMozContentPositionOffsetSource
	{
		[SerializeField]
		private bool offsetIsFactored;

		[SerializeField]
		private Vector2 mozPositionOffset = Vector2.zero;

		public void OffsetContentScreenPosition(IMozContent mozContent, IMozSource source, ref Vector2 contentScreenPosition)
		{
			if (offsetIsFactored)
			{
				ScreenRect currentScreenRect = source.GetCurrentScreenRect();
				// Example: an offset of 0.1 with an 800-wide rect adds 80 to x.
				contentScreenPosition.x += mozPositionOffset.x * currentScreenRect.Width;
				contentScreenPosition.y += mozPositionOffset.y * currentScreenRect.Height;
			}
			else
			{
				contentScreenPosition += mozPositionOffset;
			}
		}
	}
}
