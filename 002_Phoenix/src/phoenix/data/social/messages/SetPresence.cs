using JsonFx.Json;
using solnerex.core.data.JSON;

namespace phoenix.data.social.messages
{
    /// Tells the server the player's presence, which it hands on to the player's friends.
    [SolnerexJsonMessage]
    public class SetPresence
    {
        [JsonName("presence")]
        public Presence Presence;

        public SetPresence(Presence presence)
        {
            Presence = presence;
        }
    }
}
