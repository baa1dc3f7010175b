/*
 * A server message sent when a campaign game is won, read from JSON with short field names such as
 * "lst" for the reward list. It exposes those rewards through IHasRewards and gives a localized
 * title that differs for boss nodes.
 */
using solnerex.core.data.JSON;
using phoenix.UI.objectives;
using phoenix.rewards;
using solnerex.core;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.data.filters;
using solnerex.core.events;
using solnerex.core.logging;
using solnerex.core.localization;
using solnerex.core.products;
using solnerex.core.reporting;
using solnerex.core.session;
using solnerex.core.settings.gameVersions;
using solnerex.core.tact;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

namespace phoenix.campaign.messages
{
  [SolnerexJsonMessage(false)]
  public class CampaignGameWon : NetworkMessageEvent, IHasRewards, IRewardsWithShownName
  {
    [JsonName("lst")]
    public IList<RewardDefinition> List;
    [JsonName("nodeName")]
    public string NodeName;
    [JsonName("nodeIndex")]
    public int NodeIndex;

    public CampaignGameWon()
    {
    }

    public IList<RewardDefinition> Rewards => List;

    LocalizedString IRewardsWithShownName.ShownName
    {
      get
      {
        // Example: a boss node gives the key "rewards.offertype.CampaignGameWon.Boss", and any
        // other node gets the key without that suffix.
        string result = "rewards.offertype.CampaignGameWon";
        if( CampaignUtil.IsBossNode( NodeName ) )
        {
          result += ".Boss";
        }

        return new LocalizedString( result );
      }  
    }

    public override string ToString()
    {
      return string.Format( "[CampaignGameWon: List.Count={0}, NodeName={1}, NodeIndex={2}, Rewards.Count={3}]", List.Count, NodeName, NodeIndex, Rewards.Count );
    }

  }
}
