using solnerex.core.data;
using solnerex.core.data.JSON;
using solnerex.core;
using solnerex.core.match;
using JsonFx.Json;
using phoenix.match.messages;
using phoenix.network;

namespace phoenix.match.Totem
{    
    /// <summary>
    /// Same four JSON fields as TotemTickleEffect. This one is a plain message, the other a
    /// NetworkMessageEvent.
    /// </summary>
    [SolnerexJsonMessage(false)]
    public class TotemTickle
    {
        /// <summary>
        /// Game that this message is arriving from
        /// </summary>
        [JsonName("gameID")]
        public GameID GameID;
        
        /// <summary>
        /// EntityID of the person tickling the totem
        /// </summary>
        [JsonName("interacter")]
        public EntityID Interacter;

        /// <summary>
        /// EntityID of the player who owns the totem
        /// </summary>
        [JsonName("totemsPlayer")]
        public EntityID TotemPlayer;

        /// <summary>
        /// The name of the hitbox tickled
        /// </summary>
        [JsonName("tickleSpot")]
        public string TickleSpot;
    }

    /// <summary>
    /// The JsonName keys, not the field names, are what the JSON carries. Renaming a field is
    /// harmless; changing a key breaks matching with the other side.
    /// </summary>
    [SolnerexJsonMessage(false)]
    public class TotemTickleEffect: NetworkMessageEvent
    {
        /// <summary>
        /// Game that this message is arriving from
        /// </summary>
        [JsonName("gameID")]
        public GameID GameID;

        /// <summary>
        /// EntityID of the person tickling the totem
        /// </summary>
        [JsonName("interacter")]
        public EntityID Interacter;

        /// <summary>
        /// EntityID of the player who owns the totem
        /// </summary>
        [JsonName("totemsPlayer")]
        public EntityID TotemPlayer;

        /// <summary>
        /// The name of the hitbox tickled
        /// </summary>
        [JsonName("tickleSpot")]
        public string TickleSpot;
    }
}
