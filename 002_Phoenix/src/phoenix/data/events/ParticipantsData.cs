using JsonFx.Json;
using solnerex.core.account;

namespace phoenix.data.events
{
    /// The two players of an event game, from the game option the server writes as a JSON array of them.
    public class ParticipantsData
    {
        public ParticipantsData(string json)
        {
            var players = JsonReader.Deserialize<Participant[]>(json);
            // A null result, or any count but two, throws with the raw JSON in the message, so
            // Player1 and Player2 are never left unset.
            if (players == null || players.Length != 2)
            {
                throw new System.ArgumentException("Expecting 2 participants: " + json);
            }
            Player1 = players[0];
            Player2 = players[1];
        }

        public Participant Player1 { get; private set; }

        public Participant Player2 { get; private set; }

        /// A player of the game: account, name and avatar image.
        public class Participant
        {
            /// <summary>
            /// Field names must match the keys the server writes.
            /// </summary>
            [JsonName("accountID")]
            public AccountID AccountID;

            [JsonName("username")]
            public string Username;

            [JsonName("image")]
            public string Image;
        }
    }
}
