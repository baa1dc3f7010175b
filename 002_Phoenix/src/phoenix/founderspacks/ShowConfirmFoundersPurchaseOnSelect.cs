/*
 * Shows a confirm purchase prompt for the subscribed product data in the scene content modal
 * scope, run as a coroutine.
 */
using phoenix.UI.prompt.commands;
using solnerex.core;
using UnityEngine;

namespace phoenix.founderspacks
{
    public class ShowConfirmFoundersPurchaseOnSelect : Subscriber<ProductData>
    {
        public void Event_ShowConfirmPurchase()
        {
            StartCoroutine(new DisplayPhoenixPrompt(UI.prompt.PhoenixModalScope.SceneContent, new UI.prompt.ConfirmPurchasePrompt(data)));
        }
    }
}
