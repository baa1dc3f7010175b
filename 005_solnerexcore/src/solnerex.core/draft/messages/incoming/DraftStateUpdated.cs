using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.draft.serialization;

namespace solnerex.core.draft.messages.incoming
{
    /// The new state of one of the player's drafts.
    [SolnerexJsonMessage(false)]
    public class DraftStateUpdated : NetworkMessageEvent
    {
        [JsonName("instanceID")]
        public DraftEntryID InstanceID;

        [JsonName("state")]
        public DraftUserState State;
    }
}
