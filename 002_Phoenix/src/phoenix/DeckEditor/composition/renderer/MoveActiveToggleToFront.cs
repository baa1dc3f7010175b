using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.composition.renderer
{
	/// <summary>
	/// Called when a toggle changes so the active entry draws above the other entries.
	/// </summary>
	[RequireComponent(typeof(ToggleGroup))]
	public class MoveActiveToggleToFront : MonoBehaviour
	{
		// toggle groups don't manage transparent toggles correctly. https://bugs.unity3d.com/issues/770108.
		// we can't use the transparent image part, so we need to move the active toggle (and it's transparent image) to the front of the children (so the image doens't cover our active toggle's background) 
		public void UpdateActiveToggle()
		{
			foreach (Toggle activeToggles in GetComponent<ToggleGroup>().ActiveToggles())
			{
				// The parent moves, not the toggle, so the whole entry and its image become the
				// last sibling and draw on top.
				activeToggles.transform.parent.SetAsLastSibling();
			}
			
		}
	}
}
