/*
 * Shows the target only while the subscribed model's currency type equals the configured type,
 * which defaults to PhoenixBux.
 */
using phoenix.commerce;
using UnityEngine;

namespace phoenix.commerce.renderers {
	public class ActivateIfCurrencyType : VersionedSubscriber<CurrencyTypeData> {
		[SerializeField]
		private GameObject target;

		[SerializeField]
		private CurrencyTypes type = CurrencyTypes.PhoenixBux;

		protected override void dirtyUpdate() {
			target.SetActive(type == model.CurrencyType);
		}
	}

}
