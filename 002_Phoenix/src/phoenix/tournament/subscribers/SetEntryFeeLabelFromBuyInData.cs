/*
 * Writes the entry fee for the chosen currency (PhoenixBux by default) into the sibling Text; when
 * the buy-in has no fee in that currency, the label is set empty.
 */
using phoenix.commerce;
using phoenix.tournament.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament.subscribers
{
    [RequireComponent(typeof(Text))]
    public class SetEntryFeeLabelFromBuyInData : Subscriber<TournamentBuyInData>
    {
        [SerializeField] private CurrencyTypes currencyType = CurrencyTypes.PhoenixBux;

        protected override void modelChanged()
        {
            base.modelChanged();

            string output = string.Empty;

            // Plain ToString with no grouping, so 1500 shows as "1500".
            if(model.EntryFees.TryGetValue(currencyType, out int value))
            {
                output = value.ToString();
            }

            GetComponent<Text>().text = output;
        }
    }
}
