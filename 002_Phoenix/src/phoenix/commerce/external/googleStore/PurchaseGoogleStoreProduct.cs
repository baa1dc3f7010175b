/*
 * Runs one Google Play purchase as a coroutine. It rejects a duplicate running purchase of the
 * same product, checks billing, finds the matching archetype and starts the purchase with the
 * account ID. It then waits for the provider's purchase state to settle and runs
 * VerifyGoogleStorePurchase inline. Each failing stage stores its own code in status, which
 * Status() returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.commerce.external.googleStore {

	/// <summary>
	/// @description Command to purchase a Google Play store product (from the product panel), Can only guarantee to deliver one instance of a purchase of one item archetype at a time.
	/// </summary>
	public class PurchaseGoogleStoreProduct : Command, IFailable {
		readonly string productIdentifier;
		ErrorInfo status = ErrorInfo.NONE;

		public PurchaseGoogleStoreProduct(string productIdentifier) {
			this.productIdentifier = productIdentifier;
		}

		protected override IEnumerator execute() {
			List<PurchaseGoogleStoreProduct> otherPurchase = CommandRegistry.GetRunningCommands().OfType<PurchaseGoogleStoreProduct>().ToList();
			// Only another running instance with the same identifier counts. A duplicate ends
			// without setting a code, so Status() still returns NONE.
			if (otherPurchase.Any(x => x != this && x.productIdentifier == productIdentifier)) {
				Debug.LogError("GoogleIAB - Duplicate PurchaseGoogleStoreProduct detected");
				yield break;
			}

			//Get our shop data and check in app billing is supported
			GoogleIABProvider provider = GoogleIABProvider.Find();
			if (provider.IsBillingSupported != GoogleIABEnums.BillingSupported.Enabled) {
				Debug.LogErrorFormat("GoogleIAB - Billing not supported. Type: {0}", provider.IsBillingSupported);
				setError(165081);
				yield break;
			}
			provider.ResetPurchaseFlow();

			// Find product
			Archetypes archetypes = Finder.FindOrThrow<Archetypes>();
			// The first archetype whose ExternalProductData identifier matches is used, and no
			// match gives null.
			ArchetypeComponent archetype = archetypes.All.Select(x => x.Value).FirstOrDefault(x => x.Has<ExternalProductData>() && x.GetOne<ExternalProductData>().Identifier == productIdentifier);
			if (archetype == null) {
				Debug.LogErrorFormat("GoogleIAB - Could not find product archetype {0}", productIdentifier);
				setError(165080);
				yield break;
			}

			//Get account id
			AccountProvider accountProvider = AccountProvider.Find();
			if (!accountProvider.Initialized) {
				throw new InvalidOperationException("AccountProvider is not initialized. Cannot complete purchase!");
			}
			Prime31.GoogleIAB.purchaseProduct(productIdentifier, accountProvider.Account.AccountID.ToString());
			// The wait has no timeout and only logs a warning after 120 seconds.
			if (provider.CurrentPurchaseState == GoogleIABEnums.PurchaseState.Unknown) {
				yield return new While(() => provider.CurrentPurchaseState == GoogleIABEnums.PurchaseState.Unknown).WarningAfter(120f, "GoogleIAB - CurrentPurchaseState unknown after 2 minutes", true);
			}

			if (provider.CurrentPurchaseState == GoogleIABEnums.PurchaseState.Succeeded) {
				VerifyGoogleStorePurchase verify = new VerifyGoogleStorePurchase(productIdentifier, provider.PurchaseData, provider.Signature);
				// Stepping the verification enumerator by hand passes on each value it yields, so
				// this command finishes only after verification does.
				while (verify.MoveNext()) {
					yield return verify.Current;
				}
				if (verify.Status().Failed) {
					setError(165082);
					yield break;
				}
			} else {
				if (provider.CurrentPurchaseState == GoogleIABEnums.PurchaseState.Canceled) {
					setError(165086);
				} else {
					setError(165085);
				}
				yield break;
			}
		}

		void setError(int code) {
			status.Code = code;
			// The same code is passed into the localized message text.
			status.Exception = new Exception(L.LT("google.play.store.purchaseError", code));
		}

		public ErrorInfo Status() {
			return status;
		}

		bool IFailable.Completed {
			get {
				return Completed;
			}
		}
	}
}
