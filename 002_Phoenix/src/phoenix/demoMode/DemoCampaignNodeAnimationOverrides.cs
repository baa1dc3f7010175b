/*
 * In demo mode only, keeps a campaign node's animator showing it as the current, not completed,
 * event until the node's ID is in DemoCampaignUtils.DemoCompletedCampaignIDs. The ID comes from
 * the subscribed NodeData, and Update checks both animator bools each frame, so a Completed value
 * set elsewhere is turned back off.
 */
using solnerex.core;
using phoenix.campaign;
using phoenix.campaign.data;
using UnityEngine;

namespace phoenix.demoMode
{
    public class DemoCampaignNodeAnimationOverrides : Subscriber<NodeData>
    {
        private CampaignID nodeID;
        private Animator animator;
        private readonly int completedHash = Animator.StringToHash("Completed");
        private readonly int availableHash = Animator.StringToHash("CurrentEvent");

        private void Awake()
        {
            // Outside demo mode the component destroys itself and never fetches the animator.
            if (!DemoMode.Activated)
            {
                Destroy(this);
                return;
            }

            animator = GetComponent<Animator>();   
        }

        protected override void modelChanged()
        {
            base.modelChanged();

            nodeID = Model.Node;
        }

        private void Update()
        {
            if (!DemoCampaignUtils.DemoCompletedCampaignIDs.Contains(nodeID))
            {
                if (animator.GetBool(completedHash))
                {
                    animator.SetBool(completedHash, false);
                }
                if (!animator.GetBool(availableHash))
                {
                    animator.SetBool(availableHash, true);
                }
            }
        }
    }
}
