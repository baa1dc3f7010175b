/*
 * Opens the leaderboards scene and keeps its context alive while the player stays there. execute
 * creates the named context object, runs LoadLeaderboardData to completion, steps through the
 * scene transition and hands the loaded data to LeaderboardScene. When a tab was given, it also
 * selects that tab and logs an analytics scene change. It then yields each frame until the current
 * scene is no longer Leaderboards, and finally cleans up the context object.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using phoenix.analytics;
using phoenix.command;
using phoenix.leaderboards.render;

namespace phoenix.leaderboards.commands
{
    internal class GoToLeaderboards : Command
    {
        public const string ContextName = "LeaderboardsContext";
        /// <summary>
        /// Empty means no tab is selected and no analytics message is sent.
        /// </summary>
        private string targetTab = string.Empty;

        public GoToLeaderboards(string tab)
        {
            targetTab = tab;
        }
        protected override IEnumerator execute()
        {
            ContextObjectUtil.CreateContextObject(ContextName);
            LoadLeaderboardData leaderboardData = new LoadLeaderboardData();
            // Data is loaded before the transition, so the scene can be given it as soon as it
            // exists.
            yield return CommandUtil.Execute(leaderboardData);

            // Each step of the transition is yielded to the caller, so LeaderboardScene is looked
            // up only after the transition enumerator has finished.
            foreach (object step in new phoenix.UI.globalNav.SceneTransition(PhxScenes.Leaderboards, string.Empty, string.Empty))
            {
                yield return step;
            }
            (Finder.FindOrThrow<LeaderboardScene>() as LeaderboardScene).SetLeaderboardData(leaderboardData);
            if (!string.IsNullOrEmpty(targetTab))
            {
                (Finder.FindOrThrow<LeaderboardScene>() as LeaderboardScene).SetTab(targetTab);
                // Example: tab "Draft" logs "SelectLeaderboard_Draft".
                string analyticsname = string.Format("SelectLeaderboard_{0}", targetTab);
                AnalyticsManager.LogSceneChangeMessage(analyticsname);
            }
            // Holds the command open until the player leaves the scene, so the context is cleaned
            // up only after that.
            while (PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Leaderboards)
            {
                yield return null;
            }
            ContextObjectUtil.CleanupContextObject(ContextName, true);
        }
    }
}
