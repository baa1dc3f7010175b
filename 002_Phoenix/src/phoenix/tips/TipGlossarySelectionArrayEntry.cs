/*
 * Selection-list entry whose SelectEntry asks the glossary provider, found at start, to scroll to
 * this entry's tip.
 */
using solnerex.core;
using solnerex.core.tips.data;

namespace phoenix.tips
{
	internal class TipGlossarySelectionArrayEntry : Subscriber<TipData>
	{
		private TipGlossaryProvider glossaryProvider;

		protected override void start()
		{
			base.start();
			glossaryProvider = Finder.FindOrThrow<TipGlossaryProvider>();
		}

		public void SelectEntry()
		{
			if(glossaryProvider != null)
			{
				glossaryProvider.JumpToEntry(model);
			}
		}
	}
}
