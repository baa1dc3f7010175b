/*
 * Shows the purchase button only when the player is not already participating and the buy-in's
 * entry fees match this button's kind.
 */
using solnerex.core;
using phoenix.commerce;
using phoenix.tournament.data;
using UnityEngine;

namespace phoenix.tournament
{
    public class SetActiveFromTournamentEntryFeeData : Subscriber<TournamentBuyInData>
    {
        [SerializeField] private GameObject purchaseButton;
        [SerializeField] private bool isFreeButton;
        [SerializeField] private CurrencyTypes[] currencyTypes;

        protected override void modelChanged()
        {
            base.modelChanged();

            purchaseButton.SetActive(canPurchaseEntry());
        }

        /// <summary>
        /// A free button needs an empty fee map. A paid button needs a fee for every listed
        /// currency, so an empty currencyTypes array counts as purchasable.
        /// </summary>
        private bool canPurchaseEntry()
        {
            if(model.GetOne<TournamentProgressData>().IsParticipating)
            {
                return false;
            }
            if(isFreeButton)
            {
                return model.EntryFees.Count == 0;
            }

            bool canPurchaseEntry = true;
            foreach(var currencyType in currencyTypes)
            {
                if(!model.EntryFees.ContainsKey(currencyType))
                {
                    canPurchaseEntry = false;
                    break;
                }
            }

            return canPurchaseEntry;
        }
    }
}
