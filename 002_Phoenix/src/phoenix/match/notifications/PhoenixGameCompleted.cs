/*
 * Defines the server's game-completed notification, filled from JSON through the JsonName keys on
 * its fields. It holds the game ID and type, rewards, achievement deltas, weekly card progress,
 * streak data and per-account result strings. The Rewards property satisfies IHasRewards, and
 * ToString formats a one-line summary for logging.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.data.JSON;
using solnerex.core.archetypes;
using solnerex.core.match;
using solnerex.core.products;
using solnerex.core.util;
using phoenix.enums;
using JsonFx.Json;
using System.Collections.Generic;
using solnerex.core.data.composition;

using phoenix.achievements.messages;
using phoenix.dailyQuests.weeklyQuests;
using phoenix.data;
using phoenix.dailyQuests;
using phoenix.login.commands;
using solnerex.core.commands;
using System.Collections;
using phoenix.login;
using solnerex.core.notifications;
using phoenix.demoMode;
using phoenix.rewards;
using phoenix.match.messages;

namespace phoenix.match.notifications
{
    [SolnerexJsonMessage(false)]
    public class PhoenixGameCompleted : NetworkNotificationMessage, IHasRewards
    {
        [JsonName("gameID")]
        public GameID gameID;

        [JsonName("gameType")]
        public string GameType;

        [JsonName("rewards")]
        public List<RewardDefinition> rewards;

        [JsonName("achievementDeltas")]
        public List<AchievementDelta> AchievementDeltas;
        

        [JsonName("timestamp")] 
        public long Timestamp;

        [JsonName("weeklyCardProgress")]
        public WeeklyCardProgress WeeklyCardDelta;

        [JsonName("modeStreakData")]
        public RankedModeStreakData StreakData;

        /// <summary>
        /// Keyed by account; PhoenixGameCompletedCommand reads only the values, for its off-Playmat
        /// error log.
        /// </summary>
        [JsonName("gameResults")]
        public Dictionary<AccountID, string> GameResults;

        public PhoenixGameCompleted()
        {

        }

        /// <summary>
        /// Returns the deserialized list itself, so callers share and can change the same list.
        /// </summary>
        public IList<RewardDefinition> Rewards
        {
            get
            {
                return rewards;
            }
        }

        public override string ToString()
        {
            // Rewards are joined with commas; achievement, weekly and streak data are left out.
            return string.Format("[PhoenixGameCompleted: GameID: {0}, GameType: {1}, Rewards: {2}, Timestamp: {3}]", gameID, GameType, solnerex.core.util.StringUtil.JoinString(rewards, ", "), Timestamp);
        }
    }
}
