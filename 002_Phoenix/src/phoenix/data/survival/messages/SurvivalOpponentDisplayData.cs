using JsonFx.Json;
using phoenix.enums;

namespace phoenix.data.survival.messages
{
    /// <summary>One opponent of the gauntlet as the server lists it: how the player fared against it, its name and picture.</summary>
    public class SurvivalOpponentDisplayData
    {
        /// <summary>
        /// Read by SurvivalStatusData, which turns Lost into 1 for display.
        /// </summary>
        [JsonName("status")]
        public OpponentStatus Status;

        [JsonName("name")]
        public string Name;

        [JsonName("image")]
        public string Image;
    }
}
