/*
 * Base class for sample hand views that, starting from Start, checks every frame until a
 * SampleHandProvider is found and then makes it the model.
 */
using solnerex.core;
using System.Collections;
using UnityEngine;

namespace phoenix.DeckEditor.sampleHand
{
	abstract class SampleHandSubscriber : VersionedView<SampleHandProvider>
	{
		protected override void Start()
		{
			base.Start();
			StartCoroutine(findData());
		}

		private IEnumerator findData()
		{
			SampleHandProvider sampleHand;
			while (!Finder.TryFind(out sampleHand))
			{
				yield return null;
			}

			Model = sampleHand;
		}
	}
}
