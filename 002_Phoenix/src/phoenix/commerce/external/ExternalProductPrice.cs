/*
 * Shows a product's price on the required Text component as the currency symbol followed by the
 * price, so "$" and "4.99" give "$4.99". It is refreshed on each model change.
 */
using UnityEngine;             // MonoBehaviors, etc
using UnityEngine.UI;          // ui components
using solnerex.core.data.composition;
using phoenix.localization;
using phoenix.data.basic;

namespace phoenix.commerce.external {
    [RequireComponent(typeof(Text))]
    class ExternalProductPrice : Subscriber<ExternalProductData> {
        protected override void modelChanged() {
            base.modelChanged();
            GetComponent<Text>().text = string.Format("{0}{1}",model.CurrencySymbol, model.Price);
        }
    }
}
