/*
 * Status data whose int-keyed opponent display entries live in a dictionary that SetStatus
 * replaces wholesale; no version or change notification is raised here.
 */
using solnerex.core.data.composition;
using phoenix.data.events;
using phoenix.data.events.UI.opponent;
using System.Collections.Generic;
using solnerex.core.draft;

namespace phoenix.data.draft.forge
{
    public class DraftStatusData : StatusData
    {
        private Dictionary<int, OpponentDisplayData> opponentStatuses = new Dictionary<int, OpponentDisplayData>();
        public override Dictionary<int, OpponentDisplayData> OpponentStatuses { get { return opponentStatuses; } }

        public void SetStatus(Dictionary<int, OpponentDisplayData> statuses)
        {
            // Keeps the caller's dictionary reference, so the caller's later edits show through.
            opponentStatuses = statuses;
        }
    }
}
