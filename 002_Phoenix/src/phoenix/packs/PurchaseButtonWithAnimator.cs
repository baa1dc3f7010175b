/*
 * Opening the confirm dialog finds the scene's ConfirmPurchaseDialog and activates it with the
 * button's inherited data; it throws if no dialog exists.
 */
using UnityEngine;
using UnityEngine.Events;
using phoenix.data.Shop;
using solnerex.core;
using solnerex.core.commands;
using phoenix.data;

namespace phoenix.packs
{
    public class PurchaseButtonWithAnimator : ConfirmPurchaseButton
    {
        #region Public Methods

        public override void OpenConfirmDialog()
        {
            ConfirmPurchaseDialog dialog = Finder.FindOrThrow<ConfirmPurchaseDialog>();
            dialog.Activate(data);
        }
	    #endregion
    }
}
