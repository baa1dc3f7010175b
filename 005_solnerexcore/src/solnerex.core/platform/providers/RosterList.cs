using System;
using System.Collections.Generic;
using solnerex.core.platform.websocket.incoming;

namespace solnerex.core.platform.providers
{
    /// A part of the roster (the friends, or the invitations), updated from the platform's Roster messages.
    public class RosterList
    {
        public event Action OnUpdated;

        public List<RosterEntry> Entries { get; private set; }

        public RosterList()
        {
            Entries = new List<RosterEntry>();
        }

        internal void update(IEnumerable<RosterEntry> entries)
        {
            Entries = new List<RosterEntry>(entries);
            if (OnUpdated != null) OnUpdated();
        }
    }
}
