/*
 * Places this object's RectTransform at one of two anchored positions depending on the screen's
 * aspect ratio. It does this once at Start and again after every screen resize.
 */
using UnityEngine;
using solnerex.core.video;

using System.Collections;

namespace phoenix.UI.globalNav
{
	/// <summary>
	///  Simple script to handle setting the anchor position of an object's rect transform from screen's resolution using Re-Rect's resolution utility
	/// </summary>
	public class SetRectTransformPositionFromResolution : MonoBehaviour, solnerex.core.video.IScreenResizeHandler
	{
		[Tooltip("What this RectTransformAnchor's X, Y, and Z positions should be if it's within our desired range")]
		[SerializeField]
		Vector3 DefaultPosition = Vector3.zero;

		[Tooltip("What this RectTransformAnchor's X, Y, and Z positions should be if it's not within our desired range")]
		[SerializeField]
		Vector3 OffsetPosition = Vector3.zero;

		void Start()
		{
			updatePositionFromResolution();
		}

		/// <summary>
		/// Nothing needs doing before a resize, so this yields no steps.
		/// </summary>
		IEnumerator IScreenResizeHandler.PreScreenResize()
		{
			yield break;
		}

		void IScreenResizeHandler.PostScreenResize()
		{
			updatePositionFromResolution();
		}

		void updatePositionFromResolution()
		{
			// A screen whose aspect lies between 1.5 and 1.71, such as 16:10 at 1.6, gets
			// DefaultPosition; 16:9, at about 1.78, gets OffsetPosition.
			bool withinAspectRange = ScreenResolutionUtil.AspectWithinRange(new ScreenResolution(Screen.width, Screen.height), 1.5f, 1.71f);

			// Only x and y take effect, since anchoredPosition is two-dimensional.
			this.GetComponent<RectTransform>().anchoredPosition = ((withinAspectRange) ? DefaultPosition : OffsetPosition);
		}
	}
}
