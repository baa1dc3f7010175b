/*
 * Turns a set of objects on when the subscribed commerce model exists and can be checked for
 * buying and selling, and off otherwise.
 */
using solnerex.core;
using phoenix.commerce;
using phoenix.commerce.commands;
using UnityEngine;

namespace phoenix.commerce.renderers {
	public sealed class ActivateOnValidSingleCommerce : VersionedSubscriber<SingleCommerceData> {
		[SerializeField]
		private GameObject[] objectsToActivate = new GameObject[0];

		protected override void dirtyUpdate() {
			bool isValid = model != null;

			if (isValid) {
				try {
					// The results of CanBuy and CanSell are ignored; only a NotSupportedException
					// marks the model invalid, and any other exception propagates.
					model.CanBuy();

					model.CanSell();
				} catch (System.NotSupportedException) {
					//Validity can't be checked, eg, ArchetypeLicense was unmet
					isValid = false;
				}
			}

			setObjectsActivationState(isValid);
		}

		private void setObjectsActivationState(bool activate) {
			foreach (GameObject obj in objectsToActivate) {
				// A null entry is logged and skipped, so the remaining objects are still updated.
				if (obj == null) {
					Debug.LogError(this + " : objectsToActivate has a missing serialized object.", gameObject);
				} else {
					obj.SetActive(activate);
				}
			}
		}
	}
}
