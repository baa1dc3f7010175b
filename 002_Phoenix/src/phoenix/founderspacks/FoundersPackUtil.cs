/*
 * Helpers that decide whether founder's packs exist and whether an item is one; a product counts
 * as a pack when its ProductType is CustomProduct.
 */
using phoenix.commerce;
using phoenix.data;
using phoenix.enums;
using phoenix.preferences;
using solnerex.core;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.founderspacks
{
	public static class FoundersPackUtil
	{
		/// <summary>
		/// Cached on the first HaveFoundersPacks call; FindOrThrow throws if no ProductProvider
		/// exists at that point.
		/// </summary>
		private static ProductProvider productsProvider;

		private const string premiumAvatarArchetypeIDString = "7f59b9eb-ad46-45ac-8dd8-e86db4d8d103";
		
		public static bool HaveFoundersPacks()
		{
			if(productsProvider == null)
			{
				productsProvider = Finder.FindOrThrow<ProductProvider>();
			}

			var haveFoundersPacks = false;
			foreach (var product in productsProvider.All)
			{
				if (product.ProductType.HasValue && product.ProductType == ProductTypes.CustomProduct)
				{
					haveFoundersPacks = true;
					break;
				}
			}

			return haveFoundersPacks;
		}

		public static bool HavePacksAndHasNotSeenStore()
		{
			// True only when at least one pack exists and the HasSeenFoundersPackStore preference
			// is false.
			return HaveFoundersPacks() && !(bool)Prefs.Instance.HasSeenFoundersPackStore;
		}

		public static bool IsFoundersPackItem(DataComposition dataComposition)
		{
			var isFoundersPack = false;
			ProductData productData;
			// Data without ProductData, or with no ProductType set, counts as not a pack.
			if (dataComposition.TryGetOne<ProductData>(out productData))
			{
				if (productData.ProductType.HasValue && productData.ProductType == ProductTypes.CustomProduct)
				{
					isFoundersPack = true;
				}
			}
			return isFoundersPack;
		}

		public static bool IsFoundersProductType(ProductTypes productType)
		{
			return productType == ProductTypes.CustomProduct;
		}
	}
}
