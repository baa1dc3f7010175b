/*
 * Shows the referral object only when three things hold: its feature status is open, the player is
 * not in the tutorial, and the current scene is not the playmat. It re-evaluates on each dirty
 * update and does nothing if no object is assigned.
 */
using phoenix.advancedCampaign;
using UnityEngine;
using solnerex.core;
using solnerex.core.switchboard;

namespace phoenix.social.referral
{
    class FriendReferralEnabledControl : FeatureBehaviour
    {
        [SerializeField]
        private GameObject referralObject;

        private AdvancedCampaignProvider campaignProvider;

        protected override void start()
        {
            base.start();
            Finder.FindOrThrow(out campaignProvider);
        }

        protected override void dirtyUpdate()
        {
            if (referralObject != null)
            {
                referralObject.SetActive(Model.GetStatus(Feature).Open && !campaignProvider.InTutorial &&
                                         !(PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Playmat));
            }
        }
    }
}
