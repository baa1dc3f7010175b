using System.Collections.Generic;
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.advancedCampaign.messages
{
  /// <summary>
  /// Campaign status snapshot with one entry per node.
  /// </summary>
  [SolnerexJsonMessage(false)]
  public class MicroCampaignStatus : NetworkMessageEvent
  {
    #region Framework

    /// <summary>
    /// The list of nodes that are part of this campaign
    /// </summary>    
    [JsonName("nodes")]
    public List<MicroCampaignDisplayNodeData> Nodes;

    #endregion
  }
}
