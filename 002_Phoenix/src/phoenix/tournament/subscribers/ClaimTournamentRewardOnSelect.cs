/*
 * Runs the reward claim for a tournament run when the button fires. modelChanged caches the ID,
 * progress and time data that the claim coroutine reads. The coroutine claims run rewards, then
 * leaderboard rewards, collects whatever each claim offers, presents it all at once and returns to
 * the landing scene. A flag shared with Validate blocks a second claim while one is still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using solnerex.core.asynctournament;
using solnerex.core.commands;
using solnerex.core.ids;
using solnerex.core.localization;
using solnerex.core.products;
using solnerex.core.tournament;
using solnerex.core.ui;

using phoenix.command;
using phoenix.rewards.commands;
using phoenix.tournament.command;
using phoenix.tournament.data;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;

using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament.subscribers
{
    [RequireComponent(typeof(Button))]
    public class ClaimTournamentRewardOnSelect : Subscriber<TournamentRunData>, ISelectableValidator
    {
        /// <summary>
        /// These three are filled by modelChanged, so a claim started before the first model change
        /// would read nulls.
        /// </summary>
        private TournamentIDData tournamentIDData;
        private TournamentProgressData tournamentProgressData;
        private TournamentTimeData tournamentTimeData;

        /// <summary>
        /// Set for the whole coroutine. Validate also reads it, so the button cannot be selected
        /// again mid-claim.
        /// </summary>
        private bool claimInProgress;
        
        /// <summary>
        /// This list will contain any rewards that the user claims, so that they can be given the rewards
        /// at the end of the shmoo.
        /// </summary>
        private readonly List<IHasRewards> rewardOffers = new List<IHasRewards>();

        private const string LessThanAMinuteLocKey = "event.waitForLeaderboardBuffer.lessThanAMinute";
        private const string MoreThanAMinuteLocKey = "event.waitForLeaderboardBuffer.minutes";

        protected override void modelChanged()
        {
            base.modelChanged();
            tournamentIDData = model.GetOne<TournamentIDData>();
            tournamentProgressData = model.GetOne<TournamentProgressData>();
            tournamentTimeData = model.GetOne<TournamentTimeData>();
        }

        public void Event_ClaimRewards()
        {
            CommandUtil.Execute(this.claimRewards(false));
        }

        /// <summary>
        /// This is used by the button from the rewards summary, so that the user can go through the actions
        /// to complete a run without wins or losses.  Normally, the Claim Rewards button would not allow
        /// you to claim rewards if you haven't finished a run.
        /// </summary>
        public void Event_CompleteRunAndClaimRewards()
        {
            CommandUtil.Execute(this.claimRewards(true));

        }

        /// <summary>
        /// Lets the selectable framework refuse selection while a claim is running.
        /// </summary>
        public bool Validate()
        {
            return !claimInProgress;
        }

        private IEnumerator claimRewards(bool alwaysClaimRunRewards)
        {
            // A second call made while a claim is running exits at once instead of claiming twice.
            if (claimInProgress)
            {
                yield break;
            }

            claimInProgress = true;
            this.rewardOffers.Clear();

            // && binds tighter than ||, so forcing the claim skips both the prize check and the
            // EntryID check.
            bool shouldClaimRunRewards = alwaysClaimRunRewards || tournamentProgressData.RunPrizesAvailable && tournamentProgressData.EntryID != null;
            if (shouldClaimRunRewards)
            {
                // On success, the offered rewards are queued for presentation. On failure, an
                // error prompt shows the exception message and the coroutine goes on to the
                // leaderboard step.
                yield return new ClaimTournamentRunRewards(tournamentProgressData.EntryID)
                    .ThenMaybe((a) => this.rewardOffers.Add(a.AvailableRewards))
                    .OrElse((a) => showError(L.LT("event.claimerror.label"), a.Exception.Message));
            }
            
            TournamentLeaderboardData resolvedData = model.GetOne<TournamentLeaderboardData>();
            if (resolvedData.HaveLeaderboardRewardsAvailable)
            {
                TimeSpan leaderboardWaitTime = tournamentTimeData.LeaderboardWaitTime;

                // If the user hasn't claimed their run rewards, prevent them from proceeding to 
                // claim their leaderboard rewards.
                if (!shouldClaimRunRewards && leaderboardWaitTime > TimeSpan.Zero)
                {
                    // Floors to whole minutes. For example, 90 seconds gives 1.5, then 1, and uses
                    // the minutes text with 1. Thirty seconds gives 0 and uses the
                    // less-than-a-minute text.
                    int minutesLeft = Convert.ToInt32(Math.Floor(leaderboardWaitTime.TotalMinutes));

                    LocalizedString message = (minutesLeft == 0) ?
                        new LocalizedString(LessThanAMinuteLocKey) :
                        new LocalizedString(MoreThanAMinuteLocKey, minutesLeft);
                    yield return showError(string.Empty, (string)message);
                }
                else if (leaderboardWaitTime <= TimeSpan.Zero)
                {
                    yield return new ClaimTournamentLeaderboardRewards(tournamentIDData.ID)
                        .ThenMaybe((a) => this.rewardOffers.Add(a.AvailableRewards))
                        .OrElse((a) => showError(L.LT("event.claimerror.label"), a.Exception.Message));
                }
            }

            // Run and leaderboard rewards are shown together in one presentation, and only when at
            // least one claim succeeded.
            if (this.rewardOffers.Count > 0)
            {
                yield return new PresentRewardsToPlayer(this.rewardOffers);
            }
            
            if (PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.Landing)
            {
                yield return new GoToLanding();
            }

            // Reached only after every yielded step has finished.
            claimInProgress = false;
        }

        /// <summary>
        /// Wraps the title and message in an OK prompt scoped to the logged-in session. Callers
        /// yield it so the claim waits for the prompt command.
        /// </summary>
        private static IEnumerator showError(string title, string error)
        {
            var prompt = new OkPrompt((LocalizedString)error, (LocalizedString)title);

            yield return new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, prompt);
        }
    }
}
