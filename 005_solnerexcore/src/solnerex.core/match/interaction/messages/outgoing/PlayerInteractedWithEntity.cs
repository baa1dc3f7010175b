using JsonFx.Json;
using solnerex.core.data.JSON;

namespace solnerex.core.match.interaction.messages.outgoing
{
    /// Tells the server what the player is looking at (an entity of the game, or nothing), so the opponent can see it.
    [SolnerexJsonMessage]
    public class PlayerInteractedWithEntity : NetworkMessageEvent
    {
        public PlayerInteractedWithEntity(GameID gameID, EntityID interacter, string flavor, EntityID entityID)
        {
            GameID = gameID;
            Interacter = interacter;
            Flavor = flavor;
            EntityID = entityID;
        }

        [JsonName("gameID")]
        public GameID GameID;

        [JsonName("interacter")]
        public EntityID Interacter;

        [JsonName("flavor")]
        public string Flavor;

        [JsonName("entityID")]
        public EntityID EntityID;
    }
}
