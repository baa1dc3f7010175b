/*
 * Applies one pie slice's fill amount and color to the slice Image each time UpdateDisplay is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.dialogs
{
	public class DeckPieSliceRenderer : MonoBehaviour {

		[SerializeField] private Image sliceImage;
		
		public void UpdateDisplay(DeckPieSliceData data)
		{
			sliceImage.fillAmount = data.FillAmount;
			sliceImage.color = data.SliceColor;
		}
	}
}
