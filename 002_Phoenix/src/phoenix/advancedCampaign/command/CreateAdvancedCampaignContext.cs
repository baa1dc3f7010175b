/*
 * Creates the AdvancedCampaignContext context object holding the campaign ID, then keeps running
 * as a coroutine and removes that object only after the player has left the advanced campaign
 * scenes.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data.context;
using phoenix.scenes;

namespace phoenix.advancedCampaign.command {
    public class CreateAdvancedCampaignContext : Command {
        /// <summary>
        /// The name under which the context object is created, looked up and cleaned up;
        /// PlayAdvancedCampaignGame uses it to find the campaign ID.
        /// </summary>
        public const string AdvancedCampaignContextName = "AdvancedCampaignContext";
        private readonly CampaignID campaignID;

        public CreateAdvancedCampaignContext(CampaignID campaignID) {
            this.campaignID = campaignID;
        }

        protected override IEnumerator execute() {
            DataComposition advancedCampaignContext = ContextObjectUtil.CreateContextObject(AdvancedCampaignContextName);
            advancedCampaignContext.Add(new AdvancedCampaignContext(campaignID));
            // Don't clean up until all AdvancedCampaign scene processing has finished
            PhxScenes activeScene = PhxScenesUtil.GetCurrentPhxScene();

            // Wait until not in CampaignSelect
            while (activeScene == PhxScenes.CampaignSelect || activeScene == PhxScenes.Login || activeScene == PhxScenes.DemoLanding || activeScene == PhxScenes.Curtain) {
                // First phase: yield one frame at a time while still on the selection, login, demo
                // landing or curtain scenes, so the context survives the transition into the
                // campaign.
                yield return null;
                activeScene = PhxScenesUtil.GetCurrentPhxScene();
            }

            activeScene = PhxScenesUtil.GetCurrentPhxScene();

            // Second phase: keep waiting while on any campaign-flow scene. Cleanup runs on the
            // first frame the current scene is none of these; returning to CampaignSelect, for
            // example, ends the wait.
            while (activeScene == PhxScenes.AdvancedCampaign || activeScene == PhxScenes.Cinematic || activeScene == PhxScenes.GameDeckSelect
                    || activeScene == PhxScenes.Playmat || activeScene == PhxScenes.Rewards || activeScene == PhxScenes.DeckBuilder || activeScene == PhxScenes.Curtain) {
                yield return null;
                activeScene = PhxScenesUtil.GetCurrentPhxScene();
            }

            ContextObjectUtil.CleanupContextObject(AdvancedCampaignContextName, true);
        }
    }
}
