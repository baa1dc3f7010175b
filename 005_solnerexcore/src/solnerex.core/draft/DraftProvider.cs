/*
 * Holds the player's drafts as DraftComponents keyed by entry id, and bumps Version on every
 * change so observers can tell that the data moved. SetSource attaches a source and asks it to
 * fetch. A source such as WargDraftSource then feeds data back through SetAll, SetState and
 * Remove.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.draft.serialization;
using UnityEngine;

namespace solnerex.core.draft
{
    /// The player's drafts in progress, by entry, as its source has them.
    public class DraftProvider : MonoBehaviour, IVersionedModel
    {
        readonly Dictionary<DraftEntryID, DraftComponent> all = new Dictionary<DraftEntryID, DraftComponent>();
        ReadOnlyDictionary<DraftEntryID, DraftComponent> readOnlyAll;
        IDraftSource source;

        public ReadOnlyDictionary<DraftEntryID, DraftComponent> All
        {
            // Built once over the same dictionary that every change edits in place; that
            // dictionary is never replaced.
            get { return readOnlyAll ?? (readOnlyAll = new ReadOnlyDictionary<DraftEntryID, DraftComponent>(all)); }
        }

        public bool Initialized { get { return source != null && source.Initialized; } }

        public ulong Version { get; private set; }

        public void SetSource(IDraftSource source)
        {
            this.source = source;
            Version++;
            source.Request();
        }

        /// Replaces every draft with these.
        public void SetAll(IDictionary<DraftEntryID, DraftUserState> states)
        {
            all.Clear();
            foreach (var state in states) all[state.Key] = new DraftComponent(state.Key, state.Value);
            Version++;
        }

        public void SetState(DraftEntryID id, DraftUserState state)
        {
            DraftComponent draft;
            // An existing component is updated in place, so holders of it see the new state;
            // SetAll instead builds new components.
            if (all.TryGetValue(id, out draft)) draft.DraftUserState = state;
            else all[id] = new DraftComponent(id, state);
            Version++;
        }

        public void Remove(DraftEntryID id)
        {
            // Version moves only when an entry was actually removed.
            if (all.Remove(id)) Version++;
        }
    }
}
