/*
 * Shows a founder's pack price on the matching display whenever the subscribed FoundersItemData
 * changes. External products show only the external display, with the formatted price string.
 * Internal products read ProductData from the model and show one display per configured currency,
 * limited to PhoenixBux and real currency and filled with the raw amount; the external display is
 * hidden.
 */
using System;
using System.Linq;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.commerce;
using phoenix.util;
using UnityEngine;

namespace phoenix.founderspacks
{
    public class RenderFoundersPackPrice : Subscriber<FoundersItemData>
    {
        /// <summary>
        /// Only these currencies are checked for an internal price, so a display set up for any
        /// other currency stays hidden.
        /// </summary>
        private static readonly CurrencyTypes[] ValidInternalCurrencies = new[] { CurrencyTypes.PhoenixBux, CurrencyTypes.RealCurrency };

        [Serializable]
        public class InternalProductPriceDisplay
        {
            [SerializeField, Tooltip("The currency for which to use this price display.")]
            public CurrencyTypes Currency;
            [SerializeField, Tooltip("The price display.")]
            public PriceDisplay PriceDisplay;
        }

        [Serializable]
        public struct PriceDisplay
        {
            [SerializeField, Tooltip("The root game object of this price display.")]
            public GameObject Root;
            [SerializeField, Tooltip("The text label for this price display.")]
            public UnityEngine.UI.Text Label;
        }

        [SerializeField, Tooltip("The price displays for a founder's pack which is an internal product.")]
        private InternalProductPriceDisplay[] internalProductPriceDisplays = new InternalProductPriceDisplay[0];
        [SerializeField, Tooltip("The price display for a founder's pack which is an external product.")]
        private PriceDisplay externalProductPriceDisplay;

        protected override void modelChanged()
        {
            base.modelChanged();
            if (model.IsExternalProduct)
            {
                internalProductPriceDisplays.ForEach(a => a.PriceDisplay.Root.SetActive(false));
                externalProductPriceDisplay.Root.SetActive(true);
                externalProductPriceDisplay.Label.text = model.FormattedPriceString;
            }
            else
            {
                var productData = model.GetOne<ProductData>();
                // An Amount above -1 makes a currency valid, so 0 counts. For example, PhoenixBux
                // 500 with RealCurrency -1 activates only the PhoenixBux display, labeled "500".
                var validCurrenciesForProduct = ValidInternalCurrencies.Where(a => productData.Amount(a) > -1).ToList();
                foreach (var currencyPriceDisplay in internalProductPriceDisplays)
                {
                    var shouldBeActive = validCurrenciesForProduct.Contains(currencyPriceDisplay.Currency);
                    // Displays for currencies that are not valid are hidden, and their labels keep
                    // their old text.
                    currencyPriceDisplay.PriceDisplay.Root.SetActive(shouldBeActive);
                    if (shouldBeActive)
                    {
                        currencyPriceDisplay.PriceDisplay.Label.text = productData.Amount(currencyPriceDisplay.Currency).ToString();
                    }
                }
                externalProductPriceDisplay.Root.SetActive(false);
            }
        }
    }
}
