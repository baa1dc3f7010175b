using System.Collections;
using phoenix.data.Shop;
using solnerex.core.commands;
using UnityEngine;

namespace phoenix.commerce.commands
{
    /// Tells the player a purchase went through: opens the scene's purchase complete dialog.
    public class PurchaseCompleteCommand : Command
    {
        protected override IEnumerator execute()
        {
            // Only an active dialog is found. Without one the command just warns and completes.
            PurchaseCompleteDialog dialog = Object.FindObjectOfType<PurchaseCompleteDialog>();
            if (dialog == null)
            {
                Debug.LogWarning("PurchaseCompleteCommand - no PurchaseCompleteDialog in the scene");
                yield break;
            }
            // Does not wait for the dialog to close, unlike PurchaseFailedCommand.
            dialog.Activate();
        }
    }
}
