/*
 * Resets and adjusts the demo campaign's data; both methods return at once when demo mode is off.
 * ResetTutorialStateForDemo sets the campaign to unstarted, makes its first chapter-0 node
 * available, disables its completion animation and clears DemoCompletedCampaignIDs.
 * OverrideDataForDemoBeforePlayingNode takes the node about to be played and, when that node has a
 * movie, keeps it available and chooses the scene forced after completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using phoenix.advancedCampaign;
using phoenix.advancedCampaign.data;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.enums;
using phoenix.preferences;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.data;
using UnityEngine;
using solnerex.core.ids;

namespace phoenix.demoMode
{
    public static class DemoCampaignUtils
    {
        private static readonly CampaignID DemoCampaignID = new CampaignID("cb52ce9a-86f2-4840-a82a-35444d73bd23");
        /// <summary>
        /// Node IDs the demo counts as completed; DemoCampaignNodeAnimationOverrides reads this set
        /// every frame, and the reset empties it.
        /// </summary>
        public static readonly HashSet<CampaignID> DemoCompletedCampaignIDs = new HashSet<CampaignID>();

        public static void ResetTutorialStateForDemo()
        {
            if (!DemoMode.Activated)
            {
                return;
            }

            var provider = Finder.FindOrThrow<AdvancedCampaignProvider>();
            var demoCampaign = provider.All[DemoCampaignID];
            var demoCampaignProgress = demoCampaign.GetOne<AdvancedCampaignProgressData>();
            var demoCampaignNodeData = demoCampaign.GetOne<AdvancedCampaignNodeData>();
            demoCampaignProgress.Status = CampaignProgressStatus.Unstarted;
            demoCampaignNodeData.GetNodesForChapter(0)[0].GetOne<NodeData>().OverrideStatus(OpponentStatus.Available);
            // Adds the demo campaign to the animated completions, then saves every entry joined
            // with '|' into the SeenCampaignCompletions preference, e.g. entries A and B are saved
            // as "A|B".
            provider.CompletionAnimatedCampaigns.Add(DemoCampaignID.ToString());
            var animatedCampaignsString = string.Join("|", provider.CompletionAnimatedCampaigns.Select(a => a.ToString()).ToArray());
            Prefs.Instance.SeenCampaignCompletions.Set(animatedCampaignsString);
            demoCampaign.GetOne<AdvancedCampaignAnimateCompletionData>().AnimateCompletion = false;
            DemoCompletedCampaignIDs.Clear();
        }

        public static void OverrideDataForDemoBeforePlayingNode(DataComposition nodeToPlay)
        {
            if (!DemoMode.Activated)
            {
                return;
            }

            var provider = Finder.FindOrThrow<AdvancedCampaignProvider>();
            var nodeDataToPlay = nodeToPlay.GetOne<NodeData>();
            var demoCampaign = provider.All[DemoCampaignID];
            var chapterNodes = demoCampaign.GetOne<AdvancedCampaignNodeData>().GetNodesForChapter(0);
            // First throws if the node is not in chapter 0 of the demo campaign; nodes are matched
            // by their Node ID, not by reference.
            var foundDemoNode = chapterNodes.First(a => a.GetOne<NodeData>().Node == nodeDataToPlay.Node);
            var nodePlayData = foundDemoNode.GetOne<CampaignNodePlayData>();
            if (!String.IsNullOrEmpty(nodePlayData.MovieToPlay))
            {
                    nodeDataToPlay.OverrideStatus(OpponentStatus.Available);
                    var animateCompletionData = demoCampaign.GetOne<AdvancedCampaignAnimateCompletionData>();
                    // Only the last chapter-0 node forces a move to DemoLanding and turns on
                    // AutoPopRegistration; earlier nodes set no forced transition.
                    if (foundDemoNode == chapterNodes.Last())
                    {
                        animateCompletionData.SceneForceTransition = PhxScenes.DemoLanding;
                        DemoMode.AutoPopRegistration = true;
                    }
                    else
                    {
                        animateCompletionData.SceneForceTransition = PhxScenes.NONE;
                    }
            }
        }
    }
}
