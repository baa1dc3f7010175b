/*
 * Drives the badge and tier animators when league status changes. A coroutine started through
 * CommandUtil.Execute waits for leagueResetContext to initialize. It then takes tier and league
 * from the reset context if that has one, otherwise from the model. Forge and Gauntlet use a fixed
 * rank-up path, and the other leagues derive rank-up from the tier.
 */
using UnityEngine;
using phoenix.enums;
using phoenix.data.league;
using solnerex.core.data.composition;
using System.Collections;
using solnerex.core.commands;

namespace phoenix.profile.renderer
{
    class RankUpDataProvider : Subscriber<LeagueStatusData>
    {

        [SerializeField]
        LeagueTierAnimator tier = null;

        [SerializeField]
        LeagueBadgeAnimator badge = null;

        [SerializeField]
        LeagueResetContextData leagueResetContext = null;

        /// <summary>
        /// Shared between the coroutine and RunAnimators. An outside call to RunAnimators uses
        /// whatever value was last stored, which is false before any update.
        /// </summary>
        bool justCompletedPlacement;

        protected override void modelChanged()
        {
            CommandUtil.Execute(waitForResetContextThenUpdate());
        }

        private IEnumerator waitForResetContextThenUpdate()
        {
            // Polls once per frame until the reset context is initialized.
            while (!leagueResetContext.Initialized)
            {
                yield return null;
            }

            LeagueTier tierToUse = !leagueResetContext.HaveContext ? model.Tier : leagueResetContext.Tier;
            PhoenixLeagues leagueToUse = !leagueResetContext.HaveContext ? Model.League : leagueResetContext.LeagueType;
            // Whenever a reset context exists, the display is always treated as just completing
            // placement.
            justCompletedPlacement = !leagueResetContext.HaveContext ? model.Status.JustCompletedPlacement : true;
            
            if (leagueToUse == PhoenixLeagues.Forge || leagueToUse == PhoenixLeagues.Gauntlet)
            {
                runForgeGauntletAnimators(tierToUse);
            }
            else
            {
                RunAnimators(tierToUse);
            }
        }

        public void RunAnimators(LeagueTier leagueTier)
        {
            // Counts as a rank-up at tier 3 or 0 or in Master. For example, Silver tier 2 gives no
            // rank-up, while any league at tier 3 does.
            bool rankUp = leagueTier.Tier == 3 || leagueTier.Tier == 0 || leagueTier.League == League.Master;
            badge.Run((int)leagueTier.League, rankUp, justCompletedPlacement);
            tier.Run(leagueTier.League, leagueTier.Tier, justCompletedPlacement);
        }

        public void runForgeGauntletAnimators(LeagueTier leagueTier)
        {
            badge.Run((int)leagueTier.League, true, justCompletedPlacement);
            // Passes tier 0, so LeagueTierAnimator only logs on its ordinary path, or sets just
            // IsTierZero after placement.
            tier.Run(leagueTier.League,0, justCompletedPlacement);
        }
    }
}
