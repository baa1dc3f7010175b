/*
 * Each frame, enables the attached button only while the sell-all data reports something to sell;
 * the data provider must exist at Start, or FindOrThrow throws.
 */
using phoenix.commerce;
using solnerex.core;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.composition.renderer
{
	[RequireComponent(typeof(Button))]
	public class InteractWithExtras : MonoBehaviour
	{
		private Button button;
		private SellAllDataProvider sellData;

		void Start()
		{
			button = GetComponent<Button>();

			Finder.FindOrThrow(out sellData);
		}

		protected void Update()
		{
			if (button.interactable != sellData.AnyToSell)
			{
				button.interactable = sellData.AnyToSell;
			}
		}
	}
}
