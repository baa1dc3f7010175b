/*
 * On each buy-in data update, fires onHasCurrency only when the buy-in mode falls within the
 * selected mode flags and the wallet holds a positive balance of the chosen currency; every other
 * case fires onNoCurrency.
 */
using phoenix.events.data;
using UnityEngine;
using UnityEngine.Events;
using solnerex.core.commerce;
using phoenix.commerce;
using solnerex.core.util;

namespace phoenix.events.renderers
{
    internal sealed class ActivateIfAnyCurrencyOwned_BuyIn : VersionedSubscriber<BuyInData>
    {
        [SerializeField, EnumFlags]
        BuyInData.Mode mode = BuyInData.Mode.Forge;

        [SerializeField] CurrencyTypes currencyType = CurrencyTypes.PhoenixForgeTicket;

        [SerializeField]
        UnityEvent onHasCurrency = new UnityEvent();

        [SerializeField]
        UnityEvent onNoCurrency = new UnityEvent();

        protected override void dirtyUpdate()
        {
            if (model == null
                || !model.BuyInMode.HasValue)
            {
                onNoCurrency.Invoke();
                return;
            }
            // Example: if mode has flags A and B and the buy-in mode is A, then A & (A|B) equals A
            // and the check passes; a buy-in mode with any bit outside mode fails.
            if (model == null || (mode & model.BuyInMode.Value) != model.BuyInMode.Value)
            {
                onNoCurrency.Invoke();
                return;
            }
            var ticketBalance = WalletProvider.Find().Get((int)currencyType).GetValue();
            if (ticketBalance > 0)
            {
                onHasCurrency.Invoke();
            }
            else
            {
                onNoCurrency.Invoke();
            }
        }
    }
}
