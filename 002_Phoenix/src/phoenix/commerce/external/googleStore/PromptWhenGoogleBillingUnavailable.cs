/*
 * Each time the component is enabled, it reads the Google billing support state and, unless
 * billing is enabled, sets the failure dialog's message key and shows the dialog.
 */
using System;
using phoenix.data.Shop;
using UnityEngine;

namespace phoenix.commerce.external.googleStore {
	public class PromptWhenGoogleBillingUnavailable : MonoBehaviour {
		[SerializeField]
		PurchaseFailedDialog failureDialog;
		[SerializeField]
		string unavailableLocKey = "store.prompts.googleplayunavailable.message";
		[SerializeField]
		string uninitializedLocKey = "store.prompts.googleplayuninitialized.message";

		void OnEnable() {
			// Because this runs in OnEnable, reopening the page reads the provider's current state
			// again.
			GoogleIABEnums.BillingSupported billingSupportedStatus = GoogleIABProvider.Find().IsBillingSupported;
			switch (billingSupportedStatus) {
			case GoogleIABEnums.BillingSupported.Enabled:
				break;
			case GoogleIABEnums.BillingSupported.NotEnabled:
				failureDialog.ErrorText.localeKey = unavailableLocKey;
				failureDialog.DialogContents.SetActive(true);
				break;
			case GoogleIABEnums.BillingSupported.Unknown:
				Debug.LogError("User accessed Store Gems page but GoogleIABProvider.IsBillingSupported is in 'Unknown' state. Showing error message: " + uninitializedLocKey);
				failureDialog.ErrorText.localeKey = uninitializedLocKey;
				failureDialog.DialogContents.SetActive(true);
				break;
			// Any value outside the three handled states throws, so the dialog is never left
			// silently hidden.
			default:
				throw new ArgumentException(billingSupportedStatus.ToString());
			}
		}
	}
}
