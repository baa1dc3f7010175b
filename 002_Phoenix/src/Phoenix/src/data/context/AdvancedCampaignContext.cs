using solnerex.core.data.composition;
using phoenix.campaign.data;

namespace phoenix.data.context
{
    /// Context object for one visit to an advanced campaign: the campaign and the chapter and node last played.
    public class AdvancedCampaignContext : DataComponent
    {
        public readonly CampaignID CampaignID;
        public int LastPlayedChapter;
        public DataComposition LastPlayedNode;

        public AdvancedCampaignContext(CampaignID campaignID)
        {
            CampaignID = campaignID;
        }
    }
}
