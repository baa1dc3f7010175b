/*
 * Valid only while the SampleHandProvider is showing; before Start finds it, Validate returns
 * false.
 */
using solnerex.core.ui;
using UnityEngine;

namespace phoenix.DeckEditor.sampleHand
{
	public class SampleHandProviderShowingValidator : MonoBehaviour, ISelectableValidator
	{
		SampleHandProvider sampleHandProvider;

		void Start()
		{
			sampleHandProvider = solnerex.core.Finder.FindOrThrow<SampleHandProvider>();
		}

		public bool Validate()
		{
			return sampleHandProvider != null && sampleHandProvider.Showing;
		}
	}
}
