/*
 * JSON notification carrying a list of rewards and a localizable reward title; Rewards returns
 * that same list object to satisfy IHasRewards.
 */
using System.Collections.Generic;
using solnerex.core.localization;
using solnerex.core.products;
using JsonFx.Json;
using solnerex.core.data.JSON;

namespace phoenix.advancedCampaign.messages
{
  [SolnerexJsonMessage(false)]
  public class MicroCampaignGameWon : NetworkNotificationMessage, IHasRewards
  {
    #region Framework

    [JsonName("rewards")]
    public List<RewardDefinition> RewardsList;

    [JsonName("rewardTitle")]
    public LocalizableText RewardTitle;

    public IList<RewardDefinition> Rewards
    {
      get
      {
        return this.RewardsList;
      }
    }

    #endregion
  }
}
