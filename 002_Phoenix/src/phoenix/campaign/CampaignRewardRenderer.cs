/*
 * Fills the card slots from the node's archetype rewards. Slot i shows reward i, resolved through
 * the Archetypes registry found in Awake. Slots beyond the reward count are cleared, and rewards
 * beyond the slot count are not shown.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.match;
using phoenix.enums;
using solnerex.core;

namespace phoenix.campaign
{

    public class CampaignRewardRenderer : Subscriber<NodeData>
    {
        private Archetypes archetypes;

        public List<CampaignCardReward> CardSlot;


        private void Awake()
        {
            archetypes = Finder.FindOrThrow<Archetypes>();
        }

        protected override void modelChanged()
        {
            for (int i = 0; i < CardSlot.Count; i++)
            {

                if (base.Model.ArchetypeRewards.Count > i)
                {
                    var archetypeID = base.Model.ArchetypeRewards[i];
                    ArchetypeComponent archetype = archetypes.All[archetypeID];

                    CardSlot[i].Archetype = archetype;
                    CardSlot[i].GetComponent<SubscriptionProvider>().Data = archetype;

                }
                else
                {
                    // A cleared slot only gets a null archetype; its SubscriptionProvider keeps
                    // its previous data.
                    CardSlot[i].Archetype = null;
                }
            }


        }
    }
}
