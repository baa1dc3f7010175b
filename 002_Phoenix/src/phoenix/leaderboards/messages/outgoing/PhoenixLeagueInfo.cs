/*
 * JSON message with the current league season: its number, start and end values, and a reward
 * configuration keyed by string. GetLeagueDates receives it and builds the season name, duration
 * and reward components from these fields.
 */
using JsonFx.Json;
using System.Collections.Generic;
using solnerex.core.data.JSON;
using solnerex.core.session;


namespace phoenix.leaderboards.messages.outgoing
{
    [SolnerexJsonMessage(false)]
    public class PhoenixLeagueInfo : NetworkMessageEvent
    {
        [JsonName("season")]
        public int Season;

        [JsonName("start")]
        public long Start;

        [JsonName("end")]
        public long End;

        [JsonName("rewardConfiguration")]
        public Dictionary<string, RankRewardConfiguration> RewardConfiguration;
    }
}
