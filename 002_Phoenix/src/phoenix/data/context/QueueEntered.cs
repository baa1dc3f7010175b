/*
 * Data component holding a matchmaking queue-entered message and an optional, initially null,
 * entry time.
 */
using System;
using solnerex.core.data.composition;
using solnerex.core.matchmaking.messages.incoming;

namespace phoenix.data.context
{
    public class QueueEntered : DataComponent
    {
        public MatchQueueEntered QueueEnteredMessage;
        public DateTime? TimeEnteredQueue = null;
    }
}
