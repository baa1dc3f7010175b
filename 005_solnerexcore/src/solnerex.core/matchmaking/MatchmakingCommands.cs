using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.data.JSON;
using solnerex.core.deck;

namespace solnerex.core.matchmaking
{
    /// The requests for a match against one chosen player (a friend's challenge), and the answers to one.
    public static class MatchmakingCommands
    {
        /// Challenges the player to a match with the deck; the server hands the challenge on with its path.
        [SolnerexJsonMessage]
        public class RequestMatchWithSpecificClient : IWargRequest
        {
            public RequestMatchWithSpecificClient(AccountID opponentID, SerializableDeck deck, IDictionary<string, string> matchOptions)
            {
                OpponentID = opponentID;
                Deck = deck;
                MatchOptions = matchOptions;
            }

            [JsonName("opponentID")]
            public AccountID OpponentID;

            [JsonName("deck")]
            public SerializableDeck Deck;

            [JsonName("matchOptions")]
            public IDictionary<string, string> MatchOptions;
        }

        /// Takes up the challenge the server named by its path, with the deck.
        [SolnerexJsonMessage]
        public class AcceptMatchWithSpecificClient : IWargRequest
        {
            public AcceptMatchWithSpecificClient(string path, AccountID opponentID, SerializableDeck deck)
            {
                Path = path;
                OpponentID = opponentID;
                Deck = deck;
            }

            [JsonName("path")]
            public string Path;

            [JsonName("opponentID")]
            public AccountID OpponentID;

            [JsonName("deck")]
            public SerializableDeck Deck;
        }

        /// Turns the challenge down; the challenger hears MatchRequestRejected.
        [SolnerexJsonMessage]
        public class RejectSpecificClientMatch
        {
            public RejectSpecificClientMatch(string path, AccountID opponentID)
            {
                Path = path;
                OpponentID = opponentID;
            }

            [JsonName("path")]
            public string Path;

            [JsonName("opponentID")]
            public AccountID OpponentID;
        }

        public static RejectSpecificClientMatch RejectMatchWithSpecificClient(string path, AccountID opponentID)
        {
            return new RejectSpecificClientMatch(path, opponentID);
        }
    }
}
