using System.Collections.Generic;
using solnerex.core.data.composition;
using phoenix.leaderboards.messages.outgoing;

namespace phoenix.leaderboards.composition
{
   /// <summary>
   /// Ridiculous naming aside, this attempts to save off a configuration per top league. 
   /// </summary>
   public class LeagueRankRewardConfigurationData : DataComponent
   {
      public LeagueRankRewardConfigurationData(Dictionary<string, RankRewardConfiguration> rewardConfig)
      {
         // The dictionary is kept by reference, so later changes the caller makes to it show up
         // here.
         RewardConfig = rewardConfig;
      }

      /// <summary>
      /// This is indexed off a string league name. i.e. "Constructed" or "Draft"
      /// </summary>
      public Dictionary<string, RankRewardConfiguration> RewardConfig { get; private set; }
   }
}
