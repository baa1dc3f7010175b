/*
 * On Start, reads a target value and a return command from GoToExternalProductSuggestion and uses
 * them to set up the product renderer. It sorts the external products found among the archetypes
 * by ProductSortOrder. It then shows the first product whose sort order, added to the current
 * currency balance, reaches the target. When no product reaches it and the renderer had no data,
 * the first sorted product is shown and an error is logged. The renderer's child Selectable is
 * selected only when it is both active and interactable.
 */
using System.Linq;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.commerce;
using solnerex.core.data.composition;
using solnerex.core.input.compositeModule;

namespace phoenix.commerce.external
{
	/// <summary>
	/// Select the smallest external product that will give the player enough currency to buy the item they 
	/// tried to buy but didn't have enough currency for and select it.
	/// </summary>
	public class ExternalProductSuggestion : MonoBehaviour
	{
		[SerializeField] private ExternalProductRenderer productRenderer;
		private CurrencyTypes currencyType = CurrencyTypes.RealCurrency;

		private WalletProvider walletProvider;

		private void Start()
		{
			var goToExternalProductSuggestion = Finder.FindOrThrow<GoToExternalProductSuggestion>();
			this.SetupProductSuggestion(goToExternalProductSuggestion.ProductValue, goToExternalProductSuggestion.ProductReturnStateAction);
		}

		///<summary>
		///Select the smallest external product that will give the player enough currency. 
		///Sets them with the returnState specified.
		///</summary>
		private void SetupProductSuggestion(int value, Command returnStateAction)
		{
			if (this.productRenderer == null)
			{
				return;
			}

			if (this.walletProvider == null)
			{
				Finder.TryFind<WalletProvider>(out this.walletProvider);
			}

			var commerceProvider = Finder.FindOrThrow<IExternalProductProvider>();
			// Throws at once instead of waiting when the external product provider is not yet
			// initialized.
			if (!commerceProvider.Initialized)
			{
				throw new System.InvalidOperationException("ExternalProductSuggestion.SetupProductSuggestion called before IExternalProductProvider is initialized!");
			}

			this.productRenderer.SetRestoreState(returnStateAction);

			var archetypes = Finder.FindOrThrow<Archetypes>();
			var allExternalProductData = archetypes.All
				.Where(x => x.Value.Has<ExternalProductData>())
				.Select(x => x.Value.GetOne<ExternalProductData>());

			var sortedProductData = allExternalProductData
									.OrderBy(p => p.ProductSortOrder)
									.ToList();

			if (sortedProductData.Count == 0)
			{
				throw new System.InvalidOperationException("Cannot find any Archetypes with ExternalProductData");	
			}


			var productSubProvider = this.productRenderer.GetComponent<SubscriptionProvider>();
			//cheapest product available.
			Selectable selectable = null;
			int currentCurrency = this.walletProvider.Get((int)this.currencyType).GetValue();
			foreach (var product in sortedProductData)
			{
				// ProductSortOrder is added to the balance as the product's amount. Example: with
				// a balance of 50, a target of 200 and sort orders 100 and 250, the sums are 150
				// and 300. The first product fails, the second fits, and the loop stops there.
				if (currentCurrency + product.ProductSortOrder >= value)
				{
					//good fit!
					productSubProvider.Data = product.Composition;
					var findSelectable = this.productRenderer.GetComponentInChildren<Selectable>();
					if(findSelectable != null
						&& findSelectable.interactable 
						&& findSelectable.IsActive())
					{
						selectable = findSelectable;
					}
					break;
				}
			}

			// This is reached with null when no product fit and the renderer had no data before.
			// Index 0 holds the lowest sort order, and the Count check above guarantees it exists.
			if (productSubProvider.Data == null)
			{
				Debug.LogErrorFormat("Cannot find suggestion for value {0}, defaulting to cheapest", value);
				productSubProvider.Data = sortedProductData[0].Composition;
			}

			if(selectable != null)
			{
				EventSystem.current.SelectIfAllowed(selectable);
			}
		}
	}
}
