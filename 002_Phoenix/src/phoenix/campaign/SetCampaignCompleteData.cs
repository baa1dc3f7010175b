/*
 * On each change to the nodes data, builds a new composition holding an IsCompleteData for one
 * color lane and hands it to a child SubscriptionProvider.
 */
using UnityEngine;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.campaign.data;
using phoenix.enums;

namespace phoenix.campaign
{
    public sealed class SetCampaignCompleteData : VersionedSubscriber<CampaignNodesData>
    {
        [SerializeField] SubscriptionProvider childProvider;
        [SerializeField] Colors color = Colors.Colorless;

        
        protected override void dirtyUpdate()
        {
            childProvider.Data = new DataComposition (new IsCompleteData (checkColorComplete ()));
        }

        private bool checkColorComplete()
        {
            // A lane counts as complete only if it exists, has at least one node, and no node is
            // Available or Unavailable; a missing or empty lane gives false.
            bool completed = false;
            if (model.Nodes.ContainsKey(color))
            {
                foreach (var node in model.Nodes[color])
                {
                    var data = node.GetOne<NodeData>();
                    completed = data.Status != OpponentStatus.Unavailable && data.Status != OpponentStatus.Available;
                    // The first Available or Unavailable node settles the result as false.
                    if (!completed) break;
                }
            }
            return completed;
        }
    }
}
