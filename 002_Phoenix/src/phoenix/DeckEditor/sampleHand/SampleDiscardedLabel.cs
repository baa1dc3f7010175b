/*
 * On each change, writes the localized discard label, filled with the provider's discarded count,
 * into the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.sampleHand
{
	[RequireComponent(typeof(Text))]
	class SampleDiscardedLabel : SampleHandSubscriber
	{
		[SerializeField]
		string token = "deckEdit.sampleHand.discardLabel";

		protected override void dirtyUpdate()
		{
			var text = GetComponent<Text>();
			text.text = L.LT(token, Model.DiscardedCount);
		}
	}
}
