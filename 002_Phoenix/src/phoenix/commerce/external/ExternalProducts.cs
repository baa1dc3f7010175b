/*
 * Paginated store list of external products. setupItemList pulls the provider's products, drops
 * founders-pack items, sorts the rest by ProductSortOrder and returns the count. createInstance
 * then builds one prefab per index, bound to that product's composition. An optional ad entry is
 * added as the only non-product instance.
 */
using solnerex.core.data.composition;
using System;
using System.Collections.Generic;
using phoenix.store;
using phoenix.UI.prompt;
using UnityEngine;
using phoenix.commerce.messages;
using phoenix.UI.prompt.prompts;
using phoenix.UI.prompt.commands;
using solnerex.core;
using solnerex.core.commands;
using phoenix.localization;

namespace phoenix.commerce.external {
    public class ExternalProducts : InstantiatePaginatedItemDisplay {
        private const string PRODUCT_LOAD_FAILURE_MESSAGE = "store.externalproducts.loadfailure.message";

        [SerializeField]
        private GameObject adProduct;

        private List<ExternalProductData> externalProducts;

        [SerializeField]
        private bool showAdRenderer = true;

        protected override int setupItemList() {
            externalProducts = new List<ExternalProductData>();
            var externalProductProvider = Finder.FindOrThrow<IExternalProductProvider>();

            // If the provider is not ready, an OK prompt reports the load failure and the list
            // gets zero products.
            if ( !externalProductProvider.Initialized ) {
                new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new OkPrompt(L.LT(PRODUCT_LOAD_FAILURE_MESSAGE))).Execute();
                return 0;
            }

            foreach ( var product in externalProductProvider.ExternalProducts ) {
                if ( !phoenix.founderspacks.FoundersPackUtil.IsFoundersPackItem( product.Composition ) ) {
                    externalProducts.Add( product );
                }
            }

            // Sorts by ProductSortOrder ascending; List.Sort is not stable, so products with equal
            // keys may appear in any order.
            if ( externalProducts.Count > 0 ) {
                externalProducts.Sort( new Comparison<ExternalProductData>( productSort ) );
            }

            return externalProducts.Count;
        }

        /// <summary>
        /// With showAdRenderer off, the base class decides the non-product instances.
        /// </summary>
        protected override GameObject[] createNonProductInstances() {
            if(showAdRenderer) {
                var instance = UnityEngine.Object.Instantiate(adProduct);
                instance.transform.SetParent(transform, false);
                instance.SetActive(true);
                return new GameObject[] {instance}; // this is the only non-product object we really have.
            }

            return base.createNonProductInstances();
        }

        /// <summary>
        /// productIndex indexes the filtered, sorted list, so it must be below the count
        /// setupItemList returned.
        /// </summary>
        protected override GameObject createInstance(int productIndex) {
            var epd = externalProducts[productIndex];
            var instance = UnityEngine.Object.Instantiate(itemPrefab);
            instance.transform.SetParent(transform, false);

            var provider = instance.GetComponent<SubscriptionProvider>();
            // Binding the composition lets the prefab's subscribers to ExternalProductData read
            // this product.
            provider.Data = epd.Composition;

            return instance;
        }

		private int productSort(ExternalProductData x, ExternalProductData y) {
			return x.ProductSortOrder.CompareTo (y.ProductSortOrder);
		}

    }
}
