/*
 * Writes the name from the bound DeckNameData into the UI Text on the same object each time the
 * model changes.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.deck;
using solnerex.core.data.composition;

namespace phoenix.cards.renderComponents
{
	[RequireComponent( typeof( Text ) )]
	class DeckNameRenderer : Subscriber<DeckNameData>
	{
		/// <summary>
		/// Gets the UI Text instance.
		/// </summary>
		public Text Text
		{
			get {
				// Fetched on first use, so the property works even if read before anything else
				// has set the field.
				if( text == null ) {
					text = GetComponent<Text>();
				}
				return text;
			}
		}

		protected override void modelChanged() {
			base.modelChanged();
			updateName();
		}

		private void updateName() {
			// Model is read through NameLookup, and a null Name shows as empty text.
			Text.text = ((NameLookup)Model).Name ?? string.Empty;
		}

		private Text text;
	}
}
