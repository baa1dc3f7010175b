/*
 * Command that takes the client through one match until it leaves. execute ends the session if no
 * match is active; otherwise it waits for a selection offer or game state, enters sideboarding or
 * the playmat, waits for the match to end and for the player to acknowledge it, steps through
 * end-of-game messages and post-match presentations, then calls leaveMatch. leaveMatch picks a
 * follow-up command from observing state, tournament ID and game mode, appends clearing the match
 * data, starts it and sets the player's presence.
 */
using solnerex.core.commands;
using System.Collections;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.match.commands;
using solnerex.core.match.selection;
using solnerex.core.matchmaking;
using solnerex.core.session;
using solnerex.core.wargServer;
using phoenix.advancedCampaign;
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.avatarChoice.commands;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.chat;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.social;
using phoenix.data.survival;
using phoenix.demoMode;
using phoenix.enums;
using phoenix.events.data;
using phoenix.league.commands;
using phoenix.match.commands.message;
using phoenix.matchmaking;
using phoenix.notifications;
using phoenix.play.commands;
using phoenix.preferences;
using phoenix.projects.phoenix.data;
using phoenix.projects.phoenix.data.social;
using phoenix.puzzles;
using phoenix.rewards.commands;
using phoenix.social.commands;
using phoenix.tournament.command;
using phoenix.totems.commands;
using phoenix.UI.globalNav;

namespace phoenix.match.commands
{
    public class PlayMatch : Command
    {
        /// <summary>
        /// Name of the context object holding the PlayerAcknowledgementState for the ended match;
        /// it is created once the match ends and removed just before leaving.
        /// </summary>
        public const string MATCH_ENDED_CONTEXT_NAME = "PlayMatchCommandContext_MatchEnded";

        protected override IEnumerator execute()
        {
            var currentMatch = Finder.FindOrThrow<CurrentMatch>();
            if(!currentMatch.InMatch)
            {
                var matchmaking = Finder.FindOrThrow<MatchmakingProvider>();

                UnityEngine.Debug.LogErrorFormat(
                    "Tried to play a match when we weren't in one. Matchmaking Status: {0}",
                    matchmaking.Current != null ? matchmaking.Current.Status.ToString() : "None");

                var sessionProvider = Finder.FindOrThrow<SessionProvider>();
                // Rather than only aborting, the session is terminated with a matchmaking-specific
                // reason, and the command then ends.
                sessionProvider.Terminate(WargSession.DisconnectReasons.MatchmakingPlayWhileNotInMatch);
                yield break;
            }

            if (currentMatch.Sidedecking)
            {
                var selection = Selection.Get();
                
                // Sideboarding starts only once the selection system has an offer; each yield
                // polls again on the next frame.
                while (selection.CurrentOffer == null)
                {
                    yield return null;
                }

                yield return new StartingSideboard();
            }
            else
            {
                // The playmat transition waits until the match has received game state.
                while (currentMatch.GameState == null)
                {
                    yield return null;
                }

                yield return new SceneTransition(PhxScenes.Playmat);
            }

            // Both branches meet here and block for the rest of the match.
            while (currentMatch.InMatch)
            {
                yield return null;
            }

            var matchEndedAcknowledgementContext = ContextObjectUtil.CreateContextObject(MATCH_ENDED_CONTEXT_NAME)
                .Add(new PlayerAcknowledgementState());

            // Continues once the player acknowledges the end, or without acknowledgement when
            // observing and Resigned is set; an observer with Resigned false still has to
            // acknowledge.
            while ((!currentMatch.IsObserving || !currentMatch.Resigned) && !matchEndedAcknowledgementContext.Acknowledged)
            {
                yield return null;
            }

            // We must wait for the end of game messages before navigating away otherwise we end up with zombie messages.
            var waitForMsgsCmd = new WaitForAllEndOfGameMessages();
            // The nested command is stepped by hand so its yielded values pass through this
            // coroutine and its Status and Rewards can be read once it finishes.
            while (waitForMsgsCmd.MoveNext())
            {
                yield return waitForMsgsCmd.Current;
            }

            if (waitForMsgsCmd.Status().Succeeded)
            {
                // For each reward container, a WaitForRewards is chained with ThenMaybe to a
                // PresentRewardsToPlayer for the rewards it collects.
                foreach (var rewardContainer in waitForMsgsCmd.Rewards)
                {
                    new WaitForRewards(rewardContainer)
                        .ThenMaybe((wait) => new PresentRewardsToPlayer(wait.Rewards));
                }
            }

            IEnumerator avatarAndTotems = null;

            var campaign = Finder.FindOrThrow<AdvancedCampaignProvider>();
            // Avatar and totem choices are offered only after the intro campaigns are complete;
            // otherwise the post-match chain is just league rank-up followed by pending rewards.
            if (campaign.IntroCampaignsComplete)
            {
                avatarAndTotems = new PresentPendingAvatarChoice()
                    .Then(new PresentPendingTotemChoice());
            }
            
            var postMatchCommands = new PresentAnyPendingLeagueRankUpToPlayer().Then(new PresentAllPendingRewardsToPlayer());
            if(avatarAndTotems != null)
            {
                // When both apply, the order is avatar choice, totem choice, league rank-up, then
                // pending rewards.
                postMatchCommands = avatarAndTotems.Then(postMatchCommands);
            }

            while (postMatchCommands.MoveNext())
            {
                yield return postMatchCommands.Current;
            }

            ContextObjectUtil.CleanupContextObject(MATCH_ENDED_CONTEXT_NAME);

            // leaveMatch runs last, after every presentation above, because each follow-up it
            // builds clears the match data.
            leaveMatch(currentMatch);
        }

        /// <summary>
        /// Builds and starts the command that follows a match, then sets social presence. gameId is
        /// captured up front so each ClearData lambda clears this game when it later runs.
        /// </summary>
        private static void leaveMatch(CurrentMatch currentMatch)
        {
            Finder.FindOrThrow<MatchQueues>().Clear(currentMatch.GameID);

            // Check finish campaign notification.
            var notification = Finder.FindOrThrow<PhoenixNotificationProvider>();
            notification.CheckNotificationForScheduling(NotificationID.FinishCampaign);
            notification.CheckNotificationForScheduling(NotificationID.SeasonEnd);
            
            Command nextCommand;
            var gameId = currentMatch.GameID;
            if(currentMatch.IsObserving)
            {
                if (currentMatch.AccountToObservePostGame != null)
                {
                    AccountID accountId = currentMatch.AccountToObservePostGame;
                    // The target is read and reset before use, so a later match will not observe
                    // the same account again.
                    currentMatch.AccountToObservePostGame = null;
                    var observe = new ObservePlayerCommand(accountId, PhxScenes.Landing);

                    // Observers with a saved account go through the Curtain scene, clear the data,
                    // then observe that account.
                    nextCommand = new SceneTransition(PhxScenes.Curtain)
                        .Then(x => currentMatch.ClearData(gameId))
                        .Then(observe)
                        .AsCommand();
                }
                else
                {
                    nextCommand = new SceneTransition(PhxScenes.Landing)
                        .Then(x => currentMatch.ClearData(gameId))
                        .AsCommand();
                }
            }
            else
            {
                var mode = currentMatch.Mode;

                // try getting event match tournament id before switch statement
                if (currentMatch.TournamentID != null)
                {
                    Prefs.Instance.IDForLastCompleteTournamentGame.Set(currentMatch.TournamentID.ToString());
                    
                    nextCommand = new PresentAllPendingRewardsToPlayer()
                        .Then(new EnterTournament(currentMatch.TournamentID))
                        .Then(x => currentMatch.ClearData(gameId))
                        .AsCommand();
                }
                else
                {
                
                    switch (mode)
                    {
                        case GameModes.Event:
                            // In Event mode without a tournament ID on the match, the
                            // TournamentContext object is used instead; if that is missing too,
                            // the player goes to Landing after rewards.
                            var tournContext = ContextObjectUtil.GetContextObjectByComponent<TournamentContext>("TournamentContext");
                            if (tournContext != null)
                            {
                                Prefs.Instance.IDForLastCompleteTournamentGame.Set(tournContext.TournamentID.ToString());
                                nextCommand = new PresentAllPendingRewardsToPlayer()
                                    .Then(new EnterTournament(tournContext.TournamentID))
                                    .AsCommand();
                            }
                            else
                            {
                                UnityEngine.Debug.LogError("Did not get tournament ID in match found but we're in event client game mode and don't have a tournament context! Going to landing!");

                                nextCommand = new PresentAllPendingRewardsToPlayer()
                                .Then(new GoToLanding())
                                .AsCommand();
                            }
                            break;
                        case GameModes.Draft:
                        case GameModes.Gauntlet:
                        case GameModes.Forge:
                            nextCommand = new GoToEvents(mode, currentMatch.DidLocalPlayerWin());
                            break;
                        case GameModes.Casual:
                        case GameModes.Ranked:
                            // The replay uses the queue of the mode just played: Ranked for
                            // Ranked, Casual otherwise.
                            QueueName queue = mode == GameModes.Ranked ? QueueName.Ranked : QueueName.Casual;

                            // After a deck is chosen a new match is requested in the same queue,
                            // and ThenEither picks between returning to deck selection and a new
                            // PlayMatch depending on whether the request status is Failed.
                            nextCommand = new SelectDeck(mode, (select) =>
                            {
                                return new RequestMatch(select.GetSerializedDeck(), queue, mode)
                                    .ThenEither(
                                        request => request.RequestState.Status != solnerex.core.matchmaking.Statuses.Failed,
                                        new SelectDeck(select),
                                        new PlayMatch());
                            });
                            break;
                        case GameModes.Story:

                            var provider = Finder.FindOrThrow<AdvancedCampaignProvider>();
                            var campCtx = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");
                            // A missing campaign context is rebuilt from the match's SolitaireID
                            // and looked up again; the lines below then rely on it existing.
                            if (campCtx == null)
                            {
                                var campaignProvider = Finder.FindOrThrow<AdvancedCampaignProvider>();
                                campaignProvider.ReconstructCampaignContext(currentMatch.SolitaireID);
                                campCtx = ContextObjectUtil.GetContextObjectByComponent<AdvancedCampaignContext>("AdvancedCampaignContext");
                            }
                            campCtx.WonMatch = currentMatch.DidLocalPlayerWin();
                            var data = provider.All[campCtx.CampaignID].GetOne<AdvancedCampaignAnimateCompletionData>();
                            // Campaigns flagged to animate completion go to the completion scene
                            // (the demo variant in demo mode); others re-enter the campaign.
                            if (data.AnimateCompletion)
                            {
                                nextCommand = new SceneTransition(DemoMode.Activated ? PhxScenes.DemoAdvanceCampaignCompletion : PhxScenes.AdvancedCampaignCompletion);
                            }
                            else
                            {
                                nextCommand = new EnterAdvancedCampaign(campCtx.CampaignID);
                            }

                            // In demo mode a won match records the last played node's campaign ID
                            // as completed.
                            if (DemoMode.Activated && campCtx.WonMatch)
                            {
                                CampaignID id = campCtx.LastPlayedNode.GetOne<NodeData>().Node;
                                DemoCampaignUtils.DemoCompletedCampaignIDs.Add(id);
                            }

                            break;
                        case GameModes.Puzzle:
                            var puzzleCtx = ContextObjectUtil.GetContextObjectByComponent<PuzzlesContext>("PuzzlesContext");
                            // A missing puzzles context is rebuilt from SolitaireID the same way
                            // before the result is stored.
                            if (puzzleCtx == null)
                            {
                                var puzzleProvider = Finder.FindOrThrow<PuzzleProvider>();
                                puzzleProvider.ReconstructPuzzlesContext(currentMatch.SolitaireID);
                                puzzleCtx = ContextObjectUtil.GetContextObjectByComponent<PuzzlesContext>("PuzzlesContext");
                            }
                            puzzleCtx.SolvedLastPuzzle = currentMatch.DidLocalPlayerWin();
                            
                            nextCommand = new SceneTransition(PhxScenes.Puzzles);
                            break;
                        default:
                            nextCommand = new PresentAllPendingRewardsToPlayer()
                                .Then(new GoToLanding())
                                .AsCommand();
                            break;
                    }

                    // Every path through the mode switch gets ClearData appended, so the match
                    // data is cleared after the chosen flow.
                    nextCommand = nextCommand
                        .Then(x => currentMatch.ClearData(gameId))
                        .AsCommand();
                }
            }

            nextCommand.Execute();

            var chat = Finder.FindOrThrow<PhoenixChatProvider>();
            var social = Finder.FindOrThrow<PhoenixSocialProvider>();
            // Presence is set from the chat data: Away when its Away flag is set, otherwise
            // Online.
            social.SetSelfStatus(chat.ChatData.Away ? Presence.Away : Presence.Online);
        }
    }
}
