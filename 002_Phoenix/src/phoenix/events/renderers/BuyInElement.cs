/*
 * Whenever the subscribed BuyInData changes, shows the toggled objects only if a buy-in mode is
 * set and all its flags lie within this mask.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.util;
using phoenix.data.events;
using phoenix.enums;
using phoenix.events.data;
using phoenix.events.prompts;
using phoenix.match;
using phoenix.platform;

namespace phoenix.events.renderers {
	internal sealed class BuyInElement : VersionedSubscriber<BuyInData> {
		[SerializeField]
		[EnumFlags]
		private BuyInData.Mode mode = BuyInData.Mode.Campaign;
		[SerializeField]
		private GameObject[] toggledObjects = new GameObject[] { };
		protected override void dirtyUpdate() {
			bool enable = model.BuyInMode.HasValue;
			if (enable) {
				// Example: mask Ranked|Casual with buy-in Casual gives Casual, so the objects
				// show. Buy-in Draft gives 0, so they hide.
				enable = (mode & model.BuyInMode.Value) == model.BuyInMode.Value;
			}
			foreach (var obj in toggledObjects) {
				obj.gameObject.SetActive(enable);
			}
		}
	}
}
