/*
 * Dismisses the confirm-purchase prompt on request only when the product's CanSpamPurchase is
 * false; otherwise the prompt stays open.
 */
using solnerex.core.ui.prompt.behaviours;
using UnityEngine;

namespace phoenix.store
{
    public class DismissConfirmPurchaseIfAllowed : Subscriber<ProductData>
    {
        [SerializeField]
        private DismissablePromptBehaviour dismissPrompt;

        public void Event_DismissDialogIfAllowed()
        {
            if (!model.CanSpamPurchase)
            {
                dismissPrompt.Event_Dismiss();
            }
        }
    }
}
