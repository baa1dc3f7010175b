/*
 * Network message announcing a finished league season, carrying league name, score, rank and
 * rewards from JSON and exposing them through the reward interfaces.
 */
using solnerex.core.data.JSON;
using solnerex.core.localization;
using solnerex.core.products;
using JsonFx.Json;
using phoenix.enums;
using System.Collections.Generic;

namespace phoenix {
[SolnerexJsonMessage(isClientOnly: false)]
public class LeagueSeasonComplete : NetworkMessageEvent, IHasRewards, IRewardsWithShownName {
    [JsonName("league")]
    public string League;
    [JsonName("score")]
    public float CurrentScore;
    [JsonName("rank")]
    public phoenix.enums.League Rank;
    [JsonName("rewards")]
    public List<RewardDefinition> rewards;

    public IList<RewardDefinition> Rewards {
        get { return rewards; }
    }

    LocalizedString IRewardsWithShownName.ShownName {
        get { 
            // Builds the key from the raw League string; for example, League "Draft" gives
            // "rewards.offertype.LeagueSeasonComplete.Draft".
            var loc = string.Format("rewards.offertype.LeagueSeasonComplete.{0}",
                                        League);
            return new LocalizedString(loc);
        }
    }
}
}
