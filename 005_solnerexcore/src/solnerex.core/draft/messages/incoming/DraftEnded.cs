using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.draft.messages.incoming
{
    /// One of the player's drafts is over.
    [SolnerexJsonMessage(false)]
    public class DraftEnded : NetworkMessageEvent
    {
        [JsonName("instanceID")]
        public DraftEntryID InstanceID;
    }
}
