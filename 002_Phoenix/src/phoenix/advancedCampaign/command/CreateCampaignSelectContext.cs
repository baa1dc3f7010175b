using System.Collections;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data.context;
using phoenix.scenes;

namespace phoenix.advancedCampaign.command {

    /// <summary>
    /// Keeps the context object until the player leaves CampaignSelect and every scene it can load.
    /// </summary>
    internal class CreateCampaignSelectContext : Command {
        public const string CampaignSelectContextName = "CampaignSelectContext";
        private readonly CampaignID campaignID;

        public CreateCampaignSelectContext(CampaignID campaignID) {
            this.campaignID = campaignID;
        }

        protected override IEnumerator execute() {
            DataComposition campaignSelectContext = ContextObjectUtil.CreateContextObject(CampaignSelectContextName);
            campaignSelectContext.Add(new CampaignSelectContext(campaignID));

            // CampaignSelect scene should not be active when this command is executed, but might be active when this command finishes executing,
            // so don't clean up the context object until all CampaignSelect scene processing has finished
            PhxScenes activeScene = PhxScenesUtil.GetCurrentPhxScene();

            // Wait until not in CampaignSelect
            while (activeScene == PhxScenes.CampaignSelect || activeScene == PhxScenes.DemoLanding) {
                // Polls once per frame.
                yield return null;
                activeScene = PhxScenesUtil.GetCurrentPhxScene();
            }

            // Curtain appears only in the second list. A transition out of CampaignSelect
            // therefore falls through to the second wait instead of ending it.
            activeScene = PhxScenesUtil.GetCurrentPhxScene();

            // Wait until not in scenes that the CampaignSelect scene can load
            while (activeScene == PhxScenes.AdvancedCampaign || activeScene == PhxScenes.CardPreview || activeScene == PhxScenes.Cinematic || activeScene == PhxScenes.Curtain 
                || activeScene == PhxScenes.GameDeckSelect || activeScene == PhxScenes.Playmat || activeScene == PhxScenes.Rewards || activeScene == PhxScenes.DeckBuilder) {
                    yield return null;
                    activeScene = PhxScenesUtil.GetCurrentPhxScene();
            }
            
            // Runs immediately if the current scene is in neither list when execution starts.
            ContextObjectUtil.CleanupContextObject(CampaignSelectContextName, true);
        }
    }
}
