using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.@async;
using solnerex.core.data.composition;
using phoenix.commerce.external;
using phoenix.commerce.external.googleStore;
using phoenix.commerce.external.googleStore.Prime31;
using UnityEngine;

namespace phoenix.commerce.googleStore
{
	/// <summary>
	/// This class handles the local implementation of Google IAP
	/// 1. Get the SKUs (which we recorded as a modifier on products) and request the pricing information from Google
	///		-Note: Google no longer offers an MVP solution for 3rd party stores to get Android item pricing.  Here is a post from a Google Dev:
	///		 "Currently the only way to retrieve Android item prices and purchase them is via the IAB v3 Google Play library via Android code(as well as the underlying previous AIDL interface).
	///		Unfortunately, there is no way to make a standalone Android app which does this and which also runs inside your main Unity app via Google services"
	/// 2. Present that pricing data to the players
	/// 3. Confirm local purchases are correct with Google Play
	/// </summary>
	public class GooglePlayProductProvider : MonoBehaviour, IExternalProductProvider, IAsyncData
	{
		/// <summary>
		/// Becomes true only when onProductsReceived finishes without an exception. It stays false
		/// if billing is not enabled or the inventory query fails.
		/// </summary>
		public bool Initialized { get; private set; }
		
		private void onProductsReceived(ReadOnlyCollection<GoogleSkuInfo> products)
		{
			try
			{
				// ToDictionary throws on a repeated productId. The catch below then leaves
				// Initialized false.
				Dictionary<string, GoogleSkuInfo> skuIdToInfo = products.ToDictionary(x => x.productId, x => x);

				// Set pricing data
				ExternalProducts.Clear();
				Archetypes archetypes = Finder.FindOrThrow<Archetypes>();
				foreach (KeyValuePair<ArchetypeID, ArchetypeComponent> pair in archetypes.All)
				{
					ProductData productData;
					GoogleSkuInfo googleInfo;

					if (pair.Value.TryGetOne(out productData) &&
					    !string.IsNullOrEmpty(productData.IABOfferID) &&
					    skuIdToInfo.TryGetValue(productData.IABOfferID, out googleInfo))
					{
						// Removed so that each SKU is priced on at most one archetype. A second
						// archetype with the same offer ID gets nothing.
						skuIdToInfo.Remove(productData.IABOfferID);
						// Google supplies no country code or symbol, so its already formatted
						// price string is shown as it is.
						ExternalProductData externalProduct = new ExternalProductData(googleInfo.price, 
																                      googleInfo.productId, 
																                      null, 
																                      googleInfo.priceCurrencyCode, 
																                      null, 
																                      productData.ExternalProductSortOrder);
						pair.Value.Add(externalProduct);
						
						ExternalProducts.Add(externalProduct);
					}
				}

				Initialized = true;
			}
			catch (Exception exception)
			{
				Debug.LogErrorFormat("GoogleIAB - Exception thrown: {0}", exception);
				return;
			}
		}

		/// <summary>
		/// Set in Awake, so it is never null by the time Request runs.
		/// </summary>
		public List<ExternalProductData> ExternalProducts { get; private set; }

		public void Request()
		{
			// Runs as a command, so Request returns before any data has loaded.
			CommandUtil.Execute(getProductIDS());
		}

		private System.Collections.IEnumerator getProductIDS()
		{
			GoogleIABProvider provider = GoogleIABProvider.Find();
			if (provider.IsBillingSupported == GoogleIABEnums.BillingSupported.Unknown)
			{
				yield return new While(() => provider.IsBillingSupported == GoogleIABEnums.BillingSupported.Unknown).WarningAfter(10.0f, "GoogleIAB - IsBillingSupported taking longer than 10 seconds to load");
			}

			// Billing is not enabled, so this stops here with Initialized still false.
			if (provider.IsBillingSupported == GoogleIABEnums.BillingSupported.NotEnabled)
			{
				yield break;
			}

			// A successful earlier inventory is reused. Otherwise the status is reset to Unknown
			// so the wait below sees only this query.
			if (provider.InventoryStatus != GoogleIABEnums.InventoryStatus.Succeeded)
			{
				provider.ResetInventoryStatus();
				ProductProvider products = Finder.FindOrThrow<ProductProvider>();	
				if (!products.Initialized)
				{
					yield return new While(() => !products.Initialized).WarningAfter(10.0f, "GoogleIAB - ProductProvider taking longer than 10 seconds to load");					
				}

				// Only products with an offer ID are queried.
				string[] SKUs = products.All.Select(x => x.IABOfferID).Where(x => x != null).ToArray();
				GoogleIAB.queryInventory(SKUs);

				if (provider.InventoryStatus == GoogleIABEnums.InventoryStatus.Unknown)
				{
					yield return new While(() => provider.InventoryStatus == GoogleIABEnums.InventoryStatus.Unknown).WarningAfter(10.0f, "GoogleIAB - queryInventory taking longer than 10 seconds to load");					
				}
			}

			// Prices are set before owned purchases are replayed, so the store can be used while
			// replays run.
			if (provider.InventoryStatus == GoogleIABEnums.InventoryStatus.Succeeded)						
			{
				onProductsReceived(provider.SkuInfo);

				// Get purchases even if they are not in this device's cache
				// Check playerId or productId to verify purchases are being made for this game and not some other game
				AccountProvider accountProvider = AccountProvider.Find();
				while (!accountProvider.Initialized)
				{
					yield return null;
				}

				Archetypes archetypes = Archetypes.Find();
				while (!archetypes.Initialized)
				{
					yield return null;
				}

				foreach (GooglePurchase purchase in provider.Purchases)
				{
					// A payload matching either the account ID or an archetype ID counts as this
					// game's purchase. Any other payload is skipped and left unverified.
					if (purchase.developerPayload == accountProvider.Account.AccountID.ToString() ||
						archetypes.All.ContainsKey(new ArchetypeID(purchase.developerPayload)))
					{
						// Verified one at a time. Each must complete before the next starts, which
						// avoids the duplicate check in VerifyGoogleStorePurchase.
						VerifyGoogleStorePurchase verifyPurchase = new VerifyGoogleStorePurchase(purchase.productId,
					                                                               purchase.originalJson,
					                                                               purchase.signature);
						CommandUtil.Execute(verifyPurchase);

						while (!verifyPurchase.Completed)
						{
							yield return null;
						}
					}
				}
			}		
			else
			{
				Debug.LogErrorFormat("GoogleIAB - Products Request Failed with InventoryStatus {0}", provider.InventoryStatus);
			}
		}

		void Awake()
		{
			ExternalProducts = new List<ExternalProductData>();
		}
	}
}
