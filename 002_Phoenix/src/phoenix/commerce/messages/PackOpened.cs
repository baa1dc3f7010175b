/*
 * Network notification with a currency amount and an array of archetype ids, read from the
 * "currencyAmount" and "arch" keys; both default when absent.
 */
using System.Linq;
using solnerex.core.data.JSON;
using solnerex.core.archetypes;
using solnerex.core.ids;
using JsonName = JsonFx.Json.JsonNameAttribute;

namespace phoenix.commerce.messages
{
    /// <summary>
    /// PackOpenned message from the server
    /// </summary>
    [SolnerexJsonMessage(false)]
    public class PackOpened : NetworkNotificationMessage
    {
        [JsonName("currencyAmount")]
        public int CurrencyAmount = default(int);

        [JsonName("arch")]
        public ArchetypeID[] Arch = default(ArchetypeID[]);

   }
}
