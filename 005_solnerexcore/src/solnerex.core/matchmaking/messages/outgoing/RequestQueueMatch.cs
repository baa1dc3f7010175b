using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.data.JSON;
using solnerex.core.deck;

namespace solnerex.core.matchmaking.messages.outgoing
{
    /// Asks the server for a match in a queue with a deck; it answers MatchQueueEntered (or MatchQueueJoinFailed), then MatchFound.
    [SolnerexJsonMessage]
    public class RequestQueueMatch : IWargRequest
    {
        public RequestQueueMatch(SerializableDeck deck, string queue, IDictionary<string, string> matchOptions)
        {
            Deck = deck;
            Queue = queue;
            MatchOptions = matchOptions;
        }

        [JsonName("deck")]
        public SerializableDeck Deck;

        [JsonName("queue")]
        public string Queue;

        [JsonName("matchOptions")]
        public IDictionary<string, string> MatchOptions;
    }
}
