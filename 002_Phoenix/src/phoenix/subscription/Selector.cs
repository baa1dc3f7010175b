using UnityEngine;
using System.Linq;
using solnerex.core;
using solnerex.core.data;
using solnerex.core.data.composition;

namespace phoenix.subscription {
	/// <summary>
	/// Handles setting this data as the selected object on the parent SelectedProvider
	/// </summary>
	class Selector:Subscriber {
		SubscriptionProvider parentProvider;
		
		protected override void start () {
			// Skips the nearest provider and uses the next one up; First throws if none exists.
			parentProvider = GetComponentsInParent<SubscriptionProvider>().Skip(1).First();
		}
		
		public void Select() {
            SelectedData selected;
			// Does nothing when the parent's data holds no SelectedData.
			if(parentProvider!=null && parentProvider.Data.TryGetOne<SelectedData>(out selected))
				selected.Selected = Data;
		}
	}
}
