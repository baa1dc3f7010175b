using System.Collections.Generic;
using JsonFx.Json;
using solnerex.core.account;
using solnerex.core.data.JSON;

namespace solnerex.core.match.messages
{
    /// The whole state of a game as the server sends it when the game starts or the player rejoins it.
    [SolnerexJsonMessage(false)]
    public class SerializedGameState : NetworkMessageEvent, IGameMessage
    {
        [JsonName("gameID")]
        public GameID GameID { get; set; }

        [JsonName("gameOptions")]
        public Dictionary<string, string> GameOptions = new Dictionary<string, string>();

        [JsonName("playerAccounts")]
        public AccountID[] PlayerAccounts = new AccountID[0];

        [JsonName("entities")]
        public List<SerializedEntity> Entities = new List<SerializedEntity>();
    }
}
