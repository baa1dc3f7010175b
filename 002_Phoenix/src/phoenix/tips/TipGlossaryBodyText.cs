/*
 * Each time the subscribed TipData changes, fills the sibling Text with the tip's body, localised
 * through the glossary provider found at start.
 */
using solnerex.core;
using solnerex.core.tips.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tips
{
	[RequireComponent(typeof(Text))]
	internal class TipGlossaryBodyText : Subscriber<TipData>
	{
		private TipGlossaryProvider glossaryProvider;

		protected override void start()
		{
			base.start();
			glossaryProvider = Finder.FindOrThrow<TipGlossaryProvider>();
		}

		protected override void modelChanged()
		{
			base.modelChanged();
			GetComponent<Text>().text = glossaryProvider.GetGlossaryText(model.Body);
		}
	}
}
