/*
 * Data component carrying the archetype ID of a single campaign reward, supplied at construction.
 */
using solnerex.core.archetypes;
using solnerex.core.data.composition;

namespace phoenix.campaign
{
    public class CampaignRewardData : DataComponent
    {
        public ArchetypeID Reward;
	
        public CampaignRewardData(ArchetypeID reward)
        {
            Reward = reward;
        }
    }
}
