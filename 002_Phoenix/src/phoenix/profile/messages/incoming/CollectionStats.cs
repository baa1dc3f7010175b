/*
 * Defines the JSON shapes for one match history entry and for collection stats; CollectionStats
 * declares no fields.
 */
using System.Collections.Generic;
using solnerex.core.localization;
using JsonFx.Json;

namespace phoenix.profile.messages.incoming
{
    [System.Serializable]
    public class MatchHistoryItem
    {
        [JsonName("matchType")]
        public LocalizableText MatchType;
        [JsonName("opponent")]
        public LocalizableText Opponent;
        /// <summary>
        /// MatchHistoryData treats the match as won only when this is exactly "Win".
        /// </summary>
        [JsonName("outcome")]
        public string Outcome;
        [JsonName("timestamp")]
        public float Timestamp;

        public bool IsAIOpponent { get { return pvpModeKeys.Contains(MatchType.ID); } }

        private static readonly List<string> pvpModeKeys = new List<string> () {"Friend", "Draft", "Ranked"};
    }

    [System.Serializable]
    public class CollectionStats
    {
    }
}
