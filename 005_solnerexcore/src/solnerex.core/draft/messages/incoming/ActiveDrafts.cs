using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.draft.serialization;

namespace solnerex.core.draft.messages.incoming
{
    /// The player's drafts in progress, by entry, the answer to GetActiveDrafts.
    [SolnerexJsonMessage(false)]
    public class ActiveDrafts : NetworkMessageEvent
    {
        [JsonName("states")]
        public Dictionary<DraftEntryID, DraftUserState> States = new Dictionary<DraftEntryID, DraftUserState>();
    }
}
