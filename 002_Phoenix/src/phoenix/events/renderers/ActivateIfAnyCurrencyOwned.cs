/*
 * On Start, shows the target object only when the wallet balance of the chosen currency is above
 * zero; this component does not check the balance again after that.
 */
using UnityEngine;
using solnerex.core.commerce.messages;
using solnerex.core.commerce;
using phoenix.commerce;

namespace phoenix.events.renderers
{
    class ActivateIfAnyCurrencyOwned : MonoBehaviour
    {
        [SerializeField] GameObject objectToActivate;
        [SerializeField] CurrencyTypes currencyType = CurrencyTypes.PhoenixForgeTicket;
        // Use this for initialization
        void Start()
        {
            var ticketBalance = WalletProvider.Find().Get((int)currencyType).GetValue();
            objectToActivate.SetActive(ticketBalance > 0);
        }
    }
}
