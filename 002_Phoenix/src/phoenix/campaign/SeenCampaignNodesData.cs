using System.Collections.Generic;
using solnerex.core.data.composition;

namespace phoenix.campaign
{
    /// The campaign node unlocks the player has already seen (from Prefs.SeenCampaignUnlocks), carried by a node's data.
    public class SeenCampaignNodesData : DataComponent
    {
        private readonly List<string> seen;

        public SeenCampaignNodesData(List<string> seen)
        {
            // The list is stored as given, so the caller's later changes show here.
            this.seen = seen;
        }
    }
}
