using JsonFx.Json;
using solnerex.core.attributes;
using solnerex.core.data.JSON;

namespace solnerex.core.account.messages.incoming
{
    /// The attributes of the player's account that the server changed.
    [SolnerexJsonMessage(false)]
    public class AccountPropertiesUpdated : NetworkMessageEvent
    {
        [JsonName("attributes")]
        public MutableAttributes Attributes = new MutableAttributes();
    }
}
