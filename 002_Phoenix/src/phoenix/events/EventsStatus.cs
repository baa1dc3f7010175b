/*
 * Reports the ids of the player's current draft and forge by scanning the DraftProvider on the
 * same object.
 */
using solnerex.core.draft;
using phoenix.data.draft.messages;
using UnityEngine;

namespace phoenix.events
{
    class EventsStatus : MonoBehaviour
    {
        private DraftProvider _drafts;

        private void Start()
        {
            // Set in Start, so the properties are usable only after Start has run.
            _drafts = GetComponent<DraftProvider>();
        }

        public DraftEntryID CurrentDraftId
        {
            get
            {
                // Returns the key of the first entry, in All's order, whose user state is a draft
                // state, or null when none is.
                foreach (var draftBundle in _drafts.All)
                {
                    if (draftBundle.Value.DraftUserState is PhoenixUserDraftState)
                    {
                        return draftBundle.Key;
                    }
                }
                return null;
            }
        } 

        public DraftEntryID CurrentForgeId
        {
            get
            {
                foreach (var draftBundle in _drafts.All)
                {
                    if (draftBundle.Value.DraftUserState is PhoenixUserForgeState)
                    {
                        return draftBundle.Key;
                    }
                }
                return null;
            }
        }
    }
}
