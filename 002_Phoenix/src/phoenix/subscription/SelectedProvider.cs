using solnerex.core.data;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.subscription {
	/// <summary>
	/// Handles object selection from the Selector viewet.
	/// This provider will reset its data as the provided "Selected" data changes.
	/// This is exactly the same as a SubscriptionForwarder with the override of dataChanged as dirtyUpdate
	/// </summary>
	sealed class SelectedProvider:VersionedSubscriber<SelectedData> {

		[SerializeField]
		private SubscriptionProvider forwardedProvider;
		
		/// <summary>
		/// Does nothing, so the base start logic never runs here.
		/// </summary>
		protected override void start () {
		}

		protected override void dirtyUpdate () {
			// Pushes the currently selected data into the forwarded provider.
			forwardedProvider.Data=base.Model.Selected;
		}
	}
}
