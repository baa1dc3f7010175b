/*
 * Drives an Animator with triggers that reflect a campaign item's progress: one trigger for
 * completion status, one for content state, and an extra call-to-action trigger when it applies.
 * Each dirty update runs both steps in that order. The completion step reads the composition's
 * animate-completion data to choose between Complete and Completing, and
 * Event_CompletingAnimationDone reports back to that same data. The content step uses the provider
 * found through Finder to check the prerequisite campaign's status and which intro campaign is the
 * first incomplete one.
 */
using System.Linq;
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using phoenix.advancedCampaign.data;
using phoenix.campaign.data;
using phoenix.data;
using phoenix.enums;
using UnityEngine;

namespace phoenix.advancedCampaign
{
    [RequireComponent(typeof(Animator))]
    public class SetupAdvancedCampaignItemAnimator : VersionedSubscriber<AdvancedCampaignProgressData>
    {
        /// <summary>
        /// Trigger names are hashed once per instance so SetTrigger can take ints; each string must
        /// match a trigger parameter in the Animator controller.
        /// </summary>
        private readonly int completedStateComplete = Animator.StringToHash("CompletedState_Complete");
        private readonly int completedStateCompleting = Animator.StringToHash("CompletedState_Completing");
        private readonly int completedStateIncomplete = Animator.StringToHash("CompletedState_Incomplete");
        private readonly int contentStatePlay = Animator.StringToHash("ContentState_Play");
        private readonly int contentStateLocked = Animator.StringToHash("ContentState_Locked");
        private readonly int contentStateCoinsGems = Animator.StringToHash("ContentState_CoinsGems");
        private readonly int contentStateCallToAction = Animator.StringToHash("PlayCTA");

        Animator animator;

        protected override void start()
        {
            base.start();
            // The animator is cached here, and every update step dereferences it.
            animator = GetComponent<Animator>();
        }

        protected override void dirtyUpdate()
        {
            base.modelChanged();
            updateAnimator();
        }

        void updateAnimator()
        {
            setupCompletedStatus();
            setupContentStateDisplay();
        }

        void setupCompletedStatus()
        {
            // Defaults to Incomplete. Only a Completed status changes it, to Complete, or to
            // Completing while the completion animation is still flagged as pending.
            int completedStateID = completedStateIncomplete;

            if (model.Status == CampaignProgressStatus.Completed)
            {
                completedStateID = completedStateComplete;

                if (model.Composition.GetOne<AdvancedCampaignAnimateCompletionData>().AnimateCompletion)
                {
                    completedStateID = completedStateCompleting;
                }
            }

            animator.SetTrigger(completedStateID);
        }

        void setupContentStateDisplay()
        {
            var provider = Finder.FindOrThrow<AdvancedCampaignProvider>();
            var advCampaignVisuals = model.GetOne<CampaignData>();
            var product = model.GetOne<ProductData>();
            var nodeData = model.GetOne<AdvancedCampaignNodeData>();
            // Locked is the fallback. It stays when the prerequisite is incomplete, when an
            // unstarted campaign lacks a full price, or for any status the switch does not list.
            int contentStateID = contentStateLocked;

            // With no prerequisite ID, or no campaign in the provider under that ID, the item
            // counts as unlocked.
            bool locked = false;
            DataComposition prerequisiteCampaign;
            if (advCampaignVisuals.PrerequisiteCampaignID != null && provider.All.TryGetValue(advCampaignVisuals.PrerequisiteCampaignID, out prerequisiteCampaign))
            {
                var prereqCampaignProgressData = prerequisiteCampaign.GetOne<AdvancedCampaignProgressData>();
                locked = !(prereqCampaignProgressData.Status == CampaignProgressStatus.Completed);
            }

            if (!locked)
            {
                switch (model.Status)
                {
                    case CampaignProgressStatus.Unstarted:
                        // Coins/gems is shown only if the price list exists and every entry has a
                        // value. A single null entry makes All false, logs the warning and leaves
                        // the Locked trigger.
                        if (product.Price.Value != null && product.Price.Value.All(p => p.Value != null))
                        {
                            contentStateID = contentStateCoinsGems;
                        }
                        else
                        {
                            Debug.LogWarningFormat("Campaign {0} is unowned and does not have a price.", advCampaignVisuals.CampaignID);
                        }
                        break;
                    case CampaignProgressStatus.InProgress:
                    case CampaignProgressStatus.Completed:
                        contentStateID = contentStatePlay;
                        break;
                }
            }

            animator.SetTrigger(contentStateID);

            // Fires in addition to the content trigger, only for a campaign that is not completed,
            // is the provider's first incomplete intro campaign, and whose node data returns no
            // previously completed node.
            if (model.Status != CampaignProgressStatus.Completed
                && provider.FirstIncompleteIntroCampaign == advCampaignVisuals.CampaignID
                && nodeData.GetPreviouslyCompletedNode() == null)
            {
                animator.SetTrigger(contentStateCallToAction);                
            }
        }

        /// <summary>
        /// Tells the animate-completion data that the completing animation has played.
        /// setupCompletedStatus reads that same data when it picks Completing.
        /// </summary>
        public void Event_CompletingAnimationDone()
        {
            model.Composition.GetOne<AdvancedCampaignAnimateCompletionData>().CompletionAnimated();
        }
    }
}
