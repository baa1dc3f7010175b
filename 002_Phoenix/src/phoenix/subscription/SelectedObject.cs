using UnityEngine;
using System.Linq;
using solnerex.core;
using solnerex.core.data;
using solnerex.core.data.composition;

namespace phoenix.subscription {
	/// <summary>
	/// Handles setting an object active or not active based on whether it is the selected object
	/// </summary>
	class SelectedObject:Subscriber {
		public GameObject SelectedGameObject;
		SubscriptionProvider parentProvider;
		public bool EnabledWithSelection = true;
		
		protected override void start () {
			base.start ();
			// Skips the nearest provider, which can be on this object, and takes the next one up;
			// First throws if there is none.
			parentProvider = GetComponentsInParent<SubscriptionProvider>().Skip(1).First();
		}
		
		protected override void update () {
			base.update ();
			updateSelectedStatus(parentProvider.Data.GetOne<SelectedData>().Selected == Data);
		}
		
		private void updateSelectedStatus(bool selected) {
			// With EnabledWithSelection false, the object is active only while this data is not
			// selected.
			bool expectedActiveState = EnabledWithSelection == selected;
			//Run extra check to cut down on number of times calling setActive(false) will force an OnDisable and OnEnable on the children
			if(SelectedGameObject.activeSelf!=expectedActiveState)
				SelectedGameObject.SetActive(expectedActiveState);
		}
	}
}
