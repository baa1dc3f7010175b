/*
 * Shows a failed purchase's error code as a localized message in the scene's PurchaseFailedDialog.
 * It keeps running until the dialog contents are hidden, so a caller yielding on it resumes only
 * after the dialog closes.
 */
using System.Collections;
using phoenix.commerce.external;
using phoenix.data.Shop;
using solnerex.core;
using solnerex.core.commands;
using UnityEngine;

namespace phoenix.commerce.commands
{
    /// Tells the player why a purchase failed in the scene's purchase failed dialog (nothing when the player canceled it), until it is closed.
    public class PurchaseFailedCommand : Command
    {
        readonly ErrorInfo error;

        public PurchaseFailedCommand(ErrorInfo error)
        {
            this.error = error;
        }

        protected override IEnumerator execute()
        {
            if (error.Code == ExternalCommerceErrors.PURCHASE_CANCELED)
            {
                yield break;
            }
            PurchaseFailedDialog dialog = Object.FindObjectOfType<PurchaseFailedDialog>();
            if (dialog == null)
            {
                Debug.LogErrorFormat("PurchaseFailedCommand - purchase failed ({0}) and no PurchaseFailedDialog in the scene", error);
                yield break;
            }
            // The locale key is built from the error code: a code C gives shop.errormessages.C, so
            // each code needs a matching locale entry.
            dialog.ErrorText.localeKey = "shop.errormessages." + error.Code;
            dialog.DialogContents.SetActive(true);
            // The null check ends the wait if the dialog is destroyed while it is open.
            while (dialog != null && dialog.DialogContents.activeSelf)
            {
                yield return null;
            }
        }
    }
}
