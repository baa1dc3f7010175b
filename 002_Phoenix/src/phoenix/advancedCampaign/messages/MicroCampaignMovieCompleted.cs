/*
 * Message sent once a node's movie is watched; JsonName sets the wire names campaignID and
 * videoWatchedID, the latter carrying the node's ID.
 */
using solnerex.core.data.JSON;
using phoenix.campaign;
using phoenix.campaign.data;

namespace phoenix.advancedCampaign.messages
{
	[SolnerexJsonMessage(false)]
	public class MicroCampaignMovieCompleted : NetworkMessageEvent
	{
		[JsonFx.Json.JsonName("campaignID")]
		public readonly CampaignID CampaignID;

		[JsonFx.Json.JsonName("videoWatchedID")]
		public readonly CampaignID NodeID;

		public MicroCampaignMovieCompleted(CampaignID campaignID, CampaignID nodeID)
		{
			CampaignID = campaignID;
			NodeID = nodeID;
		}
	}
}
