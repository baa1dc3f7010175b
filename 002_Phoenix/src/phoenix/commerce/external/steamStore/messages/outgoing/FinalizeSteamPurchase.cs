/*
 * An outgoing JSON message carrying a Steam order ID and an authorization-state byte, serialized
 * as orderID and authorizationState.
 */
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.commerce.external.steamStore.messages.outgoing
{
    [SolnerexJsonMessage(false)]
    public class FinalizeSteamPurchase
    {
        [JsonName("orderID")]
        public ulong OrderID;

        [JsonName("authorizationState")]
        public byte AuthorizationState;
    }
}
