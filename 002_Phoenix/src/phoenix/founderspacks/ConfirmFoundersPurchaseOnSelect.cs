/*
 * Confirms a founder's pack purchase using the provider's data. External products are bought
 * through the ExternalProductRenderer and the dialog is dismissed right away. Internal products go
 * through the shop buy button, and a coroutine waits for the purchase to finish before playing the
 * free avatar emote audio and dismissing. Data without FoundersItemData does nothing.
 */
using System.Collections;
using phoenix.audio.commands;
using phoenix.commerce;
using phoenix.commerce.external;
using phoenix.data;
using phoenix.enums;
using phoenix.store;
using solnerex.core.commands;
using phoenix.events;
using phoenix.UI.prompt.commands;
using UnityEngine;

namespace phoenix.founderspacks
{
    public class ConfirmFoundersPurchaseOnSelect : MonoBehaviour
    {
        [SerializeField]
        private SubscriptionProvider provider;
        [SerializeField]
        private ShopBuyButton buyButton;
        [SerializeField]
        private ExternalProductRenderer externalProductRenderer;
        [SerializeField]
        private DismissConfirmPurchaseIfAllowed dismissIfAllowed;

        private const string freeAvatarEmoteAudioID = "freeAvatarEmote";
        
        public void Event_ConfirmPurchase()
        {
            FoundersItemData founderItemData;
            if (provider.Data.TryGetOne(out founderItemData))
            {
                if (founderItemData.IsExternalProduct)
                {
                    externalProductRenderer.Buy();
                    dismissIfAllowed.Event_DismissDialogIfAllowed();
                }
                else
                {
                    StartCoroutine(purchaseInternalProduct());
                }
            }
        }

        private IEnumerator purchaseInternalProduct()
        {
            buyButton.PurchaseProduct();
            // Checks Purchasing once per frame. No purchase result is checked, so the audio and
            // dismissal follow either way.
            while (buyButton.Purchasing)
            {
                yield return null;
            }
            CommandUtil.Execute(new PlayAudio(freeAvatarEmoteAudioID));
            dismissIfAllowed.Event_DismissDialogIfAllowed();
        }
    }
}
