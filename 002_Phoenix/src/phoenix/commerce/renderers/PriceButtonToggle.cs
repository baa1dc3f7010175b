/*
 * Shows price widgets by currency and founders-pack widgets for the subscribed product. start
 * hides every configured object. Each dirtyUpdate then shows a currency's objects only if the
 * product price lists that currency. It shows the founders objects only for an external founders
 * item.
 */
using System;
using phoenix.attributes;
using phoenix.commerce;
using phoenix.founderspacks;
using phoenix.util;
using UnityEngine;
using UnityEngine.Serialization;

using Debug = UnityEngine.Debug;

namespace phoenix.commerce.renderers {
    public sealed class PriceButtonToggle : VersionedSubscriber<ProductData> {
		[SerializeField, FormerlySerializedAs("foundersItemElements")]
		private GameObject[] externalFoundersItemElements;

		[SerializeField]
		private PriceElements[] priceObjects = new PriceElements[1];

		protected override void start() {
			base.start();

			foreach (PriceElements elements in priceObjects) {
				elements.Objects.ForEach(obj => {
					obj.SetActive(false);
				});
			}

			foreach (var bits in externalFoundersItemElements) {
				bits.SetActive(false);
			}
		}

		protected override void dirtyUpdate() {
			// With no price data the currency objects are left as they were, which after start
			// means hidden.
			if (model.Price != null && model.Price.Value != null) {
				foreach (PriceElements elements in priceObjects) {
					bool priceContainsCurrencyType = false;
					foreach (var attr in model.Price.Value) {
						// Price attribute names are integers; the configured currency enum is cast
						// to int to compare, so a price of two currencies shows two groups.
						if (attr.Name == (int)elements.Currency) {
							priceContainsCurrencyType = true;
							break;
						}
					}
					foreach (var obj in elements.Objects) {
						obj.SetActive(priceContainsCurrencyType);
					}
				}
			}
			bool isexternalProduct = false;
			FoundersItemData foundersItemData;
			// Without FoundersItemData the product counts as non-external and the founders objects
			// are hidden.
			if (model.TryGetOne(out foundersItemData)) {
				isexternalProduct = foundersItemData.IsExternalProduct;
			}
			foreach (var bits in externalFoundersItemElements) {
				bits.SetActive(isexternalProduct);
			}
		}

		[Serializable]
		public class PriceElements {
			public CurrencyTypes Currency;
			public GameObject[] Objects;
		}
    }
}
