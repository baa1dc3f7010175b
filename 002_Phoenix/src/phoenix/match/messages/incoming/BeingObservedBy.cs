/*
 * Incoming message listing the accounts, under JSON key "accountIDs", that began observing;
 * ObserverPlayers adds them.
 */
using solnerex.core.data.JSON;
using solnerex.core.account;

namespace phoenix.match.messages.incoming
{
    [SolnerexJsonMessageAttribute(false)]
    class BeingObservedBy : NetworkMessageEvent
    {
        [JsonFx.Json.JsonName("accountIDs")]
        public AccountID[] Players;
    }
}
