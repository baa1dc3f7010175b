/*
 * Requests a sample hand from the server for the current deck and hands the reply to the provider.
 * If the provider is not ready, it hides the hand and waits until the animator reports idle. It
 * then sends the request and waits up to ten unscaled seconds. On a reply it sets the cards, waits
 * one frame and shows them.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;
using phoenix.DeckEditor.sampleHand.messages.incoming;
using phoenix.DeckEditor.sampleHand.messages.outgoing;
using UnityEngine;

namespace phoenix.DeckEditor.sampleHand.commands
{
	class FetchSampleHand : Command
	{
		const float TIMEOUT = 10;
		private readonly bool isRedraw;
		private SampleHandProvider provider;

		private SampleHand result = null;

		public FetchSampleHand(bool isRedraw)
		{
			this.isRedraw = isRedraw;
		}

		protected override IEnumerator execute()
		{
			provider = Finder.FindOrThrow<SampleHandProvider>();

			if (!provider.ReadyForNewCards)
			{
				provider.Showing = false;
				yield return null;
				while (!provider.ReadyForNewCards)
				{
					yield return null;
				}
			}

			var session = Finder.FindOrThrow<SessionProvider>();
			var deckEdit = Finder.FindOrThrow<DeckEditScene>();
			var deck = deckEdit.Model.AsSerializableDeck();

			session.AddListener<SampleHand>(onSampleHand);
			session.Write(new GetSampleHand(deck, isRedraw));

			float timeout = Time.unscaledTime + TIMEOUT;
			while (result == null && Time.unscaledTime < timeout)
			{
				yield return null;
			}

			// On timeout only an error is logged, and the provider keeps its old hand.
			if(result == null)
			{
				Debug.LogErrorFormat("Did not receive SampleHand after {0} second(s). Average latency: {1}", TIMEOUT, session.Session.LatencyAverage);
			}
			else
			{
				provider.Set(result);
				yield return null;
				provider.Showing = true;
			}

			session.RemoveListener<SampleHand>(onSampleHand);
		}

		private void onSampleHand(SampleHand msg)
		{
			result = msg;
		}
	}
}
