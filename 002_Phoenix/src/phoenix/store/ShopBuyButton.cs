using System.Collections;
using phoenix.commerce;
using phoenix.commerce.commands;
using phoenix.data.Shop;
using solnerex.core.commands;
using UnityEngine;

namespace phoenix.store
{
    /// The buy button of a product's purchase dialog: buys the product in its currency from the server (the store's
    /// other purchases wait meanwhile), then shows the purchase complete dialog, or logs why the server refused it.
    public class ShopBuyButton : Subscriber<ProductData>
    {
        [SerializeField]
        private CurrencyTypes currency = CurrencyTypes.PhoenixBux;

        public bool Purchasing { get; private set; }

        public void PurchaseProduct()
        {
            Purchasing = true;
            // Holds other store purchases until the server has answered.
            PurchaseReadyValidator.SetPurchaseInProgress(true);
            CommandUtil.Execute(purchase());
        }

        private IEnumerator purchase()
        {
            var purchase = new PurchaseProductsCommand(model.ArchetypeID, currency.ToString());
            yield return purchase;
            // Cleared before the error check, so a refused purchase also releases the hold.
            PurchaseReadyValidator.SetPurchaseInProgress(false);
            Purchasing = false;
            if (purchase.Error != null)
            {
                Debug.LogError(purchase.Error);
                yield break;
            }
            // Reached only when the purchase succeeded.
            yield return new PurchaseCompleteCommand();
        }
    }
}
