using solnerex.core.data.composition;
using solnerex.core.draft.serialization;

namespace solnerex.core.draft
{
    /// One of the player's drafts in progress: its entry and its latest state.
    public class DraftComponent : DataComponent
    {
        public DraftComponent(DraftEntryID id, DraftUserState state)
        {
            ID = id;
            DraftUserState = state;
        }

        public DraftEntryID ID { get; private set; }

        public DraftUserState DraftUserState { get; internal set; }
    }
}
