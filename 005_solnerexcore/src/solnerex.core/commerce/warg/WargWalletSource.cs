/*
 * Keeps a table of balances per currency fed by the session: Request sends GetWallet, each
 * CurrencyBalances message writes the balances it carries and marks the wallet initialized, and a
 * disconnect clears that flag so the next Request asks again. Version adds a local change counter
 * to every currency's version, so it moves on new balances, new entries, messages and disconnects.
 */
using System;
using System.Collections.Generic;
using solnerex.core.commerce.messages.incoming;
using solnerex.core.session;

namespace solnerex.core.commerce.warg
{
    /// The wallet as the server has it: asked for with GetWallet, kept by each CurrencyBalances it sends.
    public class WargWalletSource : IWalletSource
    {
        readonly SessionProvider sessionProvider;
        readonly Func<int, bool> keepsCurrency;
        readonly Dictionary<int, WargReadonlyCurrency> currencies = new Dictionary<int, WargReadonlyCurrency>();
        ulong changes;
        bool requested;

        /// keepsCurrency: the currencies this wallet holds (null: all).
        public WargWalletSource(SessionProvider sessionProvider, IWalletFactory factory, Func<int, bool> keepsCurrency)
        {
            this.sessionProvider = sessionProvider;
            this.keepsCurrency = keepsCurrency;
            // The factory is handed this source while Wallet is still unset; the listeners are
            // added only after it returns.
            Wallet = factory.Create(this);
            sessionProvider.AddListener<CurrencyBalances>(handle);
            sessionProvider.AddListener<SessionProvider.Disconnected>(handle);
        }

        public bool Initialized { get; private set; }

        public ulong Version
        {
            get
            {
                ulong version = changes;
                foreach (var currency in currencies.Values) version += currency.Version;
                return version;
            }
        }

        public WalletComponent Wallet { get; private set; }

        public void Request()
        {
            // With no ready session nothing is sent and requested stays false, so a later call
            // tries again.
            if (requested || !sessionProvider.Initialized) return;
            requested = true;
            sessionProvider.WriteSimpleMessage("GetWallet");
        }

        public WargReadonlyCurrency Get(int currencyName)
        {
            WargReadonlyCurrency currency;
            if (!currencies.TryGetValue(currencyName, out currency))
            {
                // Asking for an unknown currency makes a zero entry that a later matching message
                // fills in, so callers can hold it before any balances arrive.
                currencies.Add(currencyName, currency = new WargReadonlyCurrency(currencyName));
                changes++;
            }
            return currency;
        }

        ICurrencyWallet IWalletSource.Get(int currencyName)
        {
            return Get(currencyName);
        }

        void handle(CurrencyBalances message)
        {
            foreach (var balance in message.Balances)
            {
                // Currencies the filter rejects are dropped; a message with no balances still
                // marks the wallet initialized.
                if (keepsCurrency == null || keepsCurrency(balance.Currency)) Get(balance.Currency).Set(balance.Amount);
            }
            Initialized = true;
            changes++;
        }

        void handle(SessionProvider.Disconnected message)
        {
            Initialized = false;
            // Balances are kept; only the request and ready flags reset.
            requested = false;
            changes++;
        }
    }
}
