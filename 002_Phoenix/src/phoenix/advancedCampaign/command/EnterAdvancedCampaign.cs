using System.Collections;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.advancedCampaign.data;
using phoenix.advancedCampaign.messages;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data.context;
using phoenix.demoMode;
using phoenix.enums;
using phoenix.UI.globalNav;
using UnityEngine;

namespace phoenix.advancedCampaign.command
{
    /// <summary>
    /// Has the correct logic for entering the given campaign id.
    ///
    /// 1) Create the campaign select and advanced campaign contexts if they don't exist yet.
    /// 2) Get the initial chapter and node selection from the advanced campaign context.
    /// 3) If playimmediately is on for an available node, play its cinematic if it has one, otherwise its game.
    /// 4) Otherwise transition to the advanced campaign scene.
    /// </summary>
    public class EnterAdvancedCampaign : Command
    {
        private readonly CampaignID campaignID;

        public EnterAdvancedCampaign(CampaignID campaignID)
        {
            this.campaignID = campaignID;
        }

        public const string CampaignIntroContext = "CampaignIntroContext";

        /// <summary>
        /// Captured before anything runs so the wait loop at the end can tell when the scene has
        /// actually changed.
        /// </summary>
        protected override IEnumerator execute()
        {
            PhxScenes initialScene = PhxScenesUtil.GetCurrentPhxScene();
            
            if (!ContextObjectUtil.HasContextObject("CampaignSelectContext"))
            {
                CommandUtil.Execute(new CreateCampaignSelectContext(campaignID));
                // Waits a frame so the new context exists before the next check and the lookup
                // below.
                yield return null;
            }

            if (!ContextObjectUtil.HasContextObject("AdvancedCampaignContext"))
            {
                CommandUtil.Execute(new CreateAdvancedCampaignContext(campaignID));
                yield return null;
            }

            AdvancedCampaignContext campaignContext = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");
            int initialSelectedChapterIndex;
            DataComposition initialSelectedNode;
            campaignContext.GetInitialChapterAndNodeSelection(out initialSelectedChapterIndex, out initialSelectedNode);

            Command exitCommand = null;
            // With no initial node, this falls through to the scene transition.
            if (initialSelectedNode != null)
            {
                if (DemoMode.Activated)
                {
                    DemoCampaignUtils.OverrideDataForDemoBeforePlayingNode(initialSelectedNode);
                }
               
                CampaignNodePlayData playDataComponent = initialSelectedNode.GetOne<CampaignNodePlayData>();
                if (playDataComponent.PlayImmediately
                    && initialSelectedNode.GetOne<campaign.NodeData>().Status == OpponentStatus.Available)
                {
                    // A node's cinematic takes precedence over starting its game directly.
                    if (!string.IsNullOrEmpty(playDataComponent.MovieToPlay))
                    {
                        exitCommand = new PlayAdvancedCampaignCinematic(campaignID, initialSelectedNode);
                    }
                    else if (PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.Playmat && !DemoMode.Activated)
                    {
                        exitCommand = new PlayAdvancedCampaignGame(initialSelectedNode);
                    }
                }
            }

            if (exitCommand == null)
            {
                exitCommand = new SceneTransition(PhxScenes.AdvancedCampaign, string.Empty, CampaignIntroContext);
            }

            // Exactly one exit command runs: cinematic, game or scene transition.
            CommandUtil.Execute(exitCommand);
            
            // prevent button mashing from transitioning twice (leading to possibly jumping into game and into cinematic)
            while (PhxScenesUtil.GetCurrentPhxScene() == initialScene)
            {
               yield return null; 
            }
        }
    }
}
