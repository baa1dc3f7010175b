/*
 * Answers whether the player's wallet covers a tournament's entry fees in the currencies listed in
 * the inspector. The result is cached in affordable and recomputed when the model changes or when
 * the wallet provider's Version differs from the last one seen; Validate only returns the cache.
 */
using solnerex.core;
using solnerex.core.commerce;
using solnerex.core.ui;
using phoenix.commerce;
using phoenix.tournament.data;
using UnityEngine;

namespace phoenix.tournament.subscribers
{
    /// <summary>
    /// Simple Boolean Validator for if the a player can enter given a type(s) of currency validation
    /// </summary>
    public class AffordableTournamentValidator : Subscriber<TournamentBuyInData>, ISelectableValidator
    {
        [Tooltip("The types of currency to validate against.")]
        [SerializeField]
        private CurrencyTypes[] currencies = new CurrencyTypes[0];

        private WalletProvider walletProvider;

        private bool affordable;

        private ulong cachedWalletVerson;

        protected override void start()
        {
            base.start();
            walletProvider = Finder.FindOrThrow<WalletProvider>();
        }

        protected override void update()
        {
            base.update();
            if (walletProvider != null && cachedWalletVerson != walletProvider.Version)
            {
                cachedWalletVerson = walletProvider.Version;
                updateAffordable();
            }
        }

        protected override void modelChanged()
        {
            base.modelChanged();
            updateAffordable();
        }

        /// <summary>
        /// Starts true and checks each listed currency that has an entry fee, stopping at the first
        /// one the wallet cannot cover. Example: currencies A and B, fees {A: 100} and 80 of A
        /// gives false; B is skipped because it has no fee, and an empty currency list gives true.
        /// </summary>
        private void updateAffordable()
        {
            affordable = true;
            foreach (CurrencyTypes currency in currencies)
            {
                if (model.EntryFees.ContainsKey(currency))
                {
                    affordable = walletProvider.Get((int)currency).GetValue() >= model.EntryFees[currency];
                    if (!affordable)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns if the a Player can pay to enter.
        /// </summary>
        public bool Validate()
        {
            return affordable;
        }
    }
}
