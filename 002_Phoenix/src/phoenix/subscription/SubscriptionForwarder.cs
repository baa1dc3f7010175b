using solnerex.core.data;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.subscription {
	/// <summary>
	/// Handles forwarding data context from this subscriber to another subscriber
	/// </summary>
	[RequireComponent(typeof(SubscriptionProvider))]
	sealed class SubscriptionForwarder:Subscriber {
		[SerializeField]
		private SubscriptionProvider forwardedProvider;

		protected override void dataChanged () {
			base.dataChanged ();
			// Runs after the base handler, so every data change reaches the forwarded provider.
			forwardedProvider.Data=Data;
		}
	}
}
