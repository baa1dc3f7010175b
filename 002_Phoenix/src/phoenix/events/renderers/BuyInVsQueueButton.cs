/*
 * Keeps a Toggle on when the subscribed BuyInData's queue equals this button's queue. An
 * interactable click makes that queue the chosen one.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.events.data;

namespace phoenix.events.renderers {
	[RequireComponent(typeof(Toggle))]
	internal sealed class BuyInVsQueueButton : VersionedSubscriber<BuyInData> {
		[SerializeField]
		private BuyInData.PVPQueue queue;

		public Toggle Toggle { get { return GetComponent<Toggle>(); } }

		protected override void dirtyUpdate() {
			Toggle.isOn = base.Model.Queue == queue;
		}

		public void Clicked() {
			if(!Toggle.interactable) {
				return;
			}

			Debug.Log(string.Format("Toggling PVP Queue mode:{0}.", queue), this);
			base.Model.Queue = queue;
		}
	}
}
