/*
 * JSON request built by its constructor from two CampaignIDs (campaign and node), a deck and a
 * totem. The node is sent under the "gameToPlay" key, and all four fields are readonly, set only
 * in the constructor.
 */
using solnerex.core.data.JSON;
using solnerex.core.archetypes;
using solnerex.core.deck;
using solnerex.core.matchmaking;
using JsonFx.Json;
using phoenix.campaign.data;

namespace phoenix.advancedCampaign.messages
{
  [SolnerexJsonMessage(false)]
  public class MicroCampaignPlayGame : NetworkMessageEvent, IWargRequest
  {
    #region Constructor

    public MicroCampaignPlayGame(CampaignID campaignID, CampaignID nodeID, DeckID deckID, ArchetypeID totemID)
    {
      this.CampaignID = campaignID;
      this.NodeID = nodeID;
      this.DeckID = deckID;
      this.TotemID = totemID;
    }

    #endregion

    #region Framework

    [JsonName("campaignID")]
    public readonly CampaignID CampaignID;

    [JsonName("gameToPlay")]
    public readonly CampaignID NodeID;

    [JsonName("deckID")]
    public readonly DeckID DeckID;

    [JsonName("totemID")]
    public readonly ArchetypeID TotemID;

    #endregion
  }
}
