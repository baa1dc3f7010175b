/*
 * On Start, sets animator triggers from the intro campaign's state. The reward trigger is always
 * the chest. The completion trigger is one of Incomplete, Completing or Complete. A "play" content
 * trigger fires only while the campaign is incomplete. Completing is chosen when the campaign is
 * complete but neither "seen" preference is set. The animation event Event_CompletingAnimationDone
 * sets the global flag, so later visits show Complete.
 */
using UnityEngine;
using phoenix.preferences;
using solnerex.core;
using hockey.api;

namespace phoenix.advancedCampaign
{
    public class SetupIntroCampaignAnimator : MonoBehaviour
    {
        Animator animator;
        AdvancedCampaignProvider campaignProvider;

        /// <summary>
        /// Trigger names are hashed once per instance, so the SetTrigger calls avoid string
        /// lookups.
        /// </summary>
        int rewardTypeChest = Animator.StringToHash("RewardType_Chest");

        int completedStateComplete = Animator.StringToHash("CompletedState_Complete");
        int completedStateCompleting = Animator.StringToHash("CompletedState_Completing");
        int completedState_Incomplete = Animator.StringToHash("CompletedState_Incomplete");

        int contentStatePlay = Animator.StringToHash("ContentState_Play");

        void Start()
        {
            animator = GetComponent<Animator>();

            // Must run before updateAnimator, because the setup methods read campaignProvider.
            Finder.FindOrThrow(out campaignProvider);

            updateAnimator();
        }

        void updateAnimator()
        {
            setupRewardDisplay(animator);
            setupCompletedStatus(animator);
            setupContentStateDisplay(animator);
        }

        void setupRewardDisplay(Animator animator)
        {
            animator.SetTrigger(rewardTypeChest);
        }

        
        void setupCompletedStatus(Animator animator)
        {
            // Defaults to Incomplete whenever the campaign is not complete.
            var completeHash = completedState_Incomplete;
            if (campaignProvider.IntroCampaignComplete)
            {
                // Both flags must be unset to play Completing; if either one is set, the campaign
                // goes straight to Complete.
                if (!Prefs.Instance.SeenIntroCampaignComplete && !Prefs.Instance.SeenIntroCampaignCompleteGlobal)
                {
                    completeHash = completedStateCompleting;
                }
                else
                {
                    completeHash = completedStateComplete;
                }
            }
            animator.SetTrigger(completeHash);
        }

        void setupContentStateDisplay(Animator animator)
        {
            int? hash = null;
            // Null when the campaign is complete, so no content trigger is sent.
            hash = campaignProvider.IntroCampaignComplete ? null : (int?)contentStatePlay;

            if (hash.HasValue)
            {
                animator.SetTrigger(hash.Value);
            }
        }

        public void Event_CompletingAnimationDone()
        {
            // Only the global flag is set here; this class never writes SeenIntroCampaignComplete.
            Prefs.Instance.SeenIntroCampaignCompleteGlobal.Set(true);

        }
    }
}
