/*
 * Network message mapping each DraftModes value to int-keyed lists of ChestRewardStates, read from
 * JSON field rewardsForMode.
 */
using System.Collections.Generic;
using solnerex.core.data.JSON;
using JsonFx.Json;
using phoenix.enums;

namespace phoenix
{
    [SolnerexJsonMessageAttribute(false)]
    public class DraftModesRewards : NetworkMessageEvent
    {
        [JsonName("rewardsForMode")]
        public Dictionary<DraftModes, Dictionary<int, List<ChestRewardStates>>> Rewards;
    }
}
