/*
 * Fires one of two inspector-wired events, once and only in Awake, based on the balance of the
 * chosen currency (forge tickets by default). A balance above zero is passed to the first event;
 * otherwise the no-currency event fires.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using solnerex.core.commerce;


namespace phoenix.commerce.renderers {
    public class EventsByCurrencyOwned : MonoBehaviour {
        [SerializeField] private UnityEventInt onAnyCurrencyOwned;
        [SerializeField] private UnityEvent onNoCurrencyOwned;
        [SerializeField] private CurrencyTypes currencyType = CurrencyTypes.PhoenixForgeTicket;

        public UnityEventInt OnAnyCurrencyOwned { get { return onAnyCurrencyOwned; } }
        public UnityEvent OnNoCurrencyOwned { get { return onNoCurrencyOwned; } }

        void Awake() {
            var currencyTotal = WalletProvider.Find().Get((int)currencyType).GetValue();
            if (currencyTotal > 0) {
                onAnyCurrencyOwned.Invoke(currencyTotal);
            } else {
                onNoCurrencyOwned.Invoke();
            }
        }
    }
}
