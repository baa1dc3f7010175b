/*
 * A data component that holds a reward's rarity names and pack count. The values are set once at
 * construction and read by the season reward tooltip labels. The rarity list is stored by
 * reference, as passed.
 */
using solnerex.core.data.composition;
using System.Collections.Generic;
using phoenix.enums;

namespace phoenix.UI.tootips
{
    public class SeasonRewardTooltipRewardsData : DataComponent
    {
        public SeasonRewardTooltipRewardsData(List<string> rarities, int packsCount)
        {
            Rarities = rarities;
            PacksCount = packsCount;
        }
        public int PacksCount { get; private set; }
        public List<string> Rarities { get; private set; }
    }
}
