using solnerex.core.data.JSON;
using solnerex.core.attributes;
using JsonFx.Json;
using phoenix.campaign.data;

namespace phoenix.advancedCampaign.messages
{
  /// <summary>
  /// One node's entry in MicroCampaignStatus.Nodes. Status arrives as a raw string and is not
  /// parsed here.
  /// </summary>
  [SolnerexJsonMessage(false)]
  public class MicroCampaignDisplayNodeData : NetworkMessageEvent
  {
    #region Framework

    /// <summary>
    /// Which node is this status block for.
    /// </summary>
    [JsonName("id")]
    public CampaignID NodeId;

    /// <summary>
    /// The campaign status of this node. 
    /// </summary>    
    [JsonName("status")]
    public string Status;
    
    [JsonName("attributes")]
    public ReadOnlyAttributes Attributes;

    #endregion
  }
}
