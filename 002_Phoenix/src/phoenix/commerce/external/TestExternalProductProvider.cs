/*
 * Supplies external store data for testing. Once ProductProvider is initialized, each product
 * carrying an in-app offer ID or a Steam item ID above -1 gets the same fixed ExternalProductData.
 * That data is attached to the product and collected in ExternalProducts. Initialized is set only
 * after every product is handled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.async;
using UnityEngine;

namespace phoenix.commerce.external
{
	public class TestExternalProductProvider :
		MonoBehaviour,
		IExternalProductProvider,
		IAsyncData
	{
		public bool Initialized { get; private set; }

		public void Request()
		{
			getProductIds().Execute();
		}

		/// <summary>
		/// Polls every frame, because ProductProvider fills All asynchronously.
		/// </summary>
		private IEnumerator getProductIds()
		{
			ProductProvider productProvider = Finder.FindOrThrow<ProductProvider>();
			while(!productProvider.Initialized)
				yield return null;

			ExternalProducts = new List<ExternalProductData>();
			IEnumerable<ProductData> products = productProvider.All.Where(x => !string.IsNullOrEmpty(x.IAPOfferID) ||
			                                                                  !string.IsNullOrEmpty(x.IABOfferID) ||
																			  x.SteamItemID > -1);
			foreach (var product in products)
			{
				ExternalProductData productData = new ExternalProductData("9999.99", "xxxxxx", "US", "USD", "$", getProductSort(product));
				product.Add(productData);
				ExternalProducts.Add(productData);
			}
			Initialized = true;
		}

		/// <summary>
		/// Takes the first available value: the real-currency price, then the external sort order,
		/// then the standard one, otherwise -1. For example, a null real price, external -1 and
		/// standard 7 give 7.
		/// </summary>
		private int getProductSort(ProductData product)
		{
			int sortOrder = -1;
			if (product.RealCurrency.Value != null)
				sortOrder = product.RealCurrency.Value.Value;
			else if (product.ExternalProductSortOrder > -1)
				sortOrder = product.ExternalProductSortOrder;
			else if (product.StandardProductSortOrder > -1)
				sortOrder = product.StandardProductSortOrder;

			return sortOrder;
		}

		public List<ExternalProductData> ExternalProducts { get; private set; }
	}
}
