/*
 * JSON message read by field name: for each draft mode it holds a table of chest reward state
 * lists keyed by integer, and the archetype id of the product that mode costs.
 */
using System.Collections.Generic;
using solnerex.core.data.JSON;
using solnerex.core.archetypes;
using JsonFx.Json;
using phoenix.commerce.messages;
using phoenix.enums;

namespace phoenix.data.draft.messages
{
    /// <summary>
    /// {"subType":"DraftMode","modeRewards":{"Gauntlet":{"5":[0,1],"7":[0,0,1],"9":[0,0,0,1]},"Draft":{"7":[0,0,1],"11":[0,0,0,1]}},"modeCost":{"Gauntlet":"cdf96b6c-8b6f-430b-a190-c5ce99bf0104","Draft":"2ff61fb6-7f40-468b-9f1c-5c1b1a8e2eb3"}}
    /// </summary>
    [SolnerexJsonMessage(false)]
    public class DraftModesManifest : NetworkMessageEvent
    {
        [JsonName("modeRewards")]
        public Dictionary<DraftModes, Dictionary<int, List<ChestRewardStates>>> RewardsByMode;

        [JsonName("modeCost")]
        public Dictionary<DraftModes, ArchetypeID> ProductByMode;
    }
}
