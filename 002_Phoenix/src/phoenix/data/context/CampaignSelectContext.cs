using solnerex.core.data.composition;
using phoenix.campaign.data;

namespace phoenix.data.context
{
    /// Context object for the campaign select screen: the campaign chosen last, for the screen to show.
    public class CampaignSelectContext : DataComponent
    {
        /// <summary>
        /// Fixed for the life of the context; choosing another campaign needs a new context.
        /// </summary>
        public readonly CampaignID CampaignID;

        public CampaignSelectContext(CampaignID campaignID)
        {
            CampaignID = campaignID;
        }
    }
}
