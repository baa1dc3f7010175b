/*
 * Shows the value of one wallet as a whole number in a Text or FreeTypePluginTextArea on the same
 * object. Start binds Model to the wallet chosen by currencyType, and dirtyUpdate rewrites the
 * text only when that value has changed.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.ids;
using solnerex.core.products;
using solnerex.core.commerce;
using solnerex.core.data.composition;

namespace phoenix
{
    /// <summary>
    /// A simple renderer to display some form of currency in a text box.
    /// </summary>
    public class CurrencyRenderer : VersionedView<ICurrencyWallet>
    {

        [SerializeField]
        private phoenix.commerce.CurrencyTypes currencyType = phoenix.commerce.CurrencyTypes.PhoenixBux;

        /// <summary>
        /// Starts at -1 so the first dirtyUpdate writes the text, unless the wallet itself holds
        /// -1.
        /// </summary>
        int cachedValue = -1;

        protected override void Start()
        {
            base.Start();
            // The currency enum is cast to int to pick the wallet from the WalletProvider.
            Model = solnerex.core.Finder.FindOrThrow<solnerex.core.commerce.WalletProvider>().Get((int)currencyType);
        }

        protected override void dirtyUpdate()
        {
            var newVal = Model.GetValue();
            if (cachedValue != newVal)
            {
                cachedValue = newVal;
                setText = cachedValue;
            }
        }

        /// <summary>
        /// formats the new text for currency
        /// </summary>
        protected virtual int setText
        {
            set
            {
                var txt = GetComponent<Text>();
                if (txt != null)
                {
                    // "N0" adds group separators and drops decimals using the current localization
                    // culture, so 12345 shows as "12,345" in an English culture.
                    txt.text = value.ToString("N0", TextLocalization.CurrentCultureInfo);
                }
                else
                {
                    // Used only when the object has no Text component.
                    GetComponent<FreeTypePluginTextArea>().Text = value.ToString("N0", TextLocalization.CurrentCultureInfo);
                }
            }
        }
    }
}
