/*
 * Fires an animator parameter on a campaign node when the node is the last one won and the
 * advanced campaign context reports a won match. Start looks up the context by name, gets the
 * Animator and hashes the parameter. Each data change re-reads WonMatch, which counts as false
 * when no context was found.
 */
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using UnityEngine;

namespace phoenix.campaign.subscribers
{
    /// <summary>
    /// Set boolean parameter on animator to enable displaying node as complete after winning it for the first time.
    /// </summary>
    public class AnimateNewCompletionParameter : VersionedSubscriber<NodeData>
    {
        private AdvancedCampaignContext advancedCampaignContext;
        private Animator animator;
        private int paramHash;

        [SerializeField] private string parameterName = "ShowCompletion";

        protected override void start()
        {
            advancedCampaignContext = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");
            animator = GetComponent<Animator>();

            paramHash = Animator.StringToHash(parameterName);
        }

        protected override void dirtyUpdate()
        {
            bool wonMatch = false;

            if (advancedCampaignContext != null)
            {
                wonMatch = advancedCampaignContext.WonMatch;
            }

            if (model.LastWonNode && wonMatch)
            {
                // SetTrigger is used here, so the animator parameter named by parameterName must
                // be a trigger.
                animator.SetTrigger(paramHash);
            }
        }
    }
}
