/*
 * Reports a selectable as valid only while no purchase is in progress. The flag is static, so one
 * SetPurchaseInProgress call affects every instance at once.
 */
using solnerex.core.ui;
using UnityEngine;

namespace phoenix.data.Shop
{
    public class PurchaseReadyValidator : MonoBehaviour, ISelectableValidator
    {
        private static bool purchaseInProgress;

        public static void SetPurchaseInProgress(bool inProgress)
        {
            purchaseInProgress = inProgress;
        }

        public bool Validate()
        {
            return !purchaseInProgress;
        }
    }
}
