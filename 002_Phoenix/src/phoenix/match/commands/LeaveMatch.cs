/*
 * Runs when the player leaves a match. It finds the CurrentMatch, shows chestless rewards first if
 * achievements are pending, then maps the match's ClientGameMode option to a GameModes value and
 * builds the next command for that mode. The chosen command is started with CommandUtil.Execute
 * rather than yielded, and the user's social status is then set to away or online from
 * ChatData.Away.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.campaign;
using phoenix.dailyQuests.chestless;
using phoenix.data;
using phoenix.enums;
using phoenix.projects.phoenix.data.social;
using phoenix.play.commands;
using phoenix.rewards.commands;

namespace phoenix.match.commands
{
    class LeaveMatch : solnerex.core.commands.Command
    {
        CurrentMatch currentMatch;

        public LeaveMatch() {

        }

        protected override IEnumerator execute()
        {
            // Stored in a field because getGameMode reads its Options.
            currentMatch = Finder.FindOrThrow<CurrentMatch>();

            if (Finder.FindOrThrow<ChestlessRewardListener>().HasPendingAchievements())
            {
                // Yielded, so the reward screen finishes before the next step is chosen.
                yield return new GoToChestlessRewards();
            }

            var mode = getGameMode();

            Command nextStep;
            switch (mode)
            {
                case GameModes.Draft:
                case GameModes.Forge:
                case GameModes.Gauntlet:
                    nextStep = new GoToEvents(mode, currentMatch.DidLocalPlayerWin());
                    break;
                case GameModes.Campaign:
                    nextStep = new EnterCampaignScene( currentMatch.CampaignNotification, currentMatch.DidLocalPlayerWin() );
                    break;
                case GameModes.Casual:
                case GameModes.Ranked:
					QueueName queue = mode == GameModes.Ranked ? QueueName.RANKED : QueueName.CASUAL;
                    // Picks a deck, requests a match with it, and then branches on whether the
                    // request's status is Cancelled, leading either to deck selection again or to
                    // the outro animation followed by PlayMatch.
                    nextStep = new phoenix.matchmaking.SelectDeck(GameModes.Ranked, ( select ) =>
                                    new RequestMatch(select.GetSerializedDeck(), queue, mode)
                                        .ThenEither(
                                            request => request.RequestState.Status != solnerex.core.matchmaking.Statuses.Cancelled,
                                            new phoenix.matchmaking.SelectDeck(select),
                                            new PlayGenericOutroAnimation()
                                                .Then(new PlayMatch())
                                        ));
                    break;
                default:
                    // Any other mode, including None and Demo, shows pending rewards and then
                    // returns to the landing scene.
                    nextStep = new PresentAllPendingRewardsToPlayer(wasRankedMatch: false)
                                .Then( new GoToLanding() )
                                .AsCommand();
                    break;
            }

            // Not yielded: the next flow is started, and this command goes on to set the status
            // right away.
            CommandUtil.Execute(nextStep);

            var socialProvider = Finder.FindOrThrow<SocialProvider>();
            socialProvider.SetUserStatus(socialProvider.ChatData.Away ? "away" : "online");
        }


        GameModes getGameMode()
        {
            string mode;
            currentMatch.Options.TryGetValue("ClientGameMode", out mode);

            // A missing option gives None, which falls to the default branch above; for example,
            // "Survival" maps to Gauntlet and "Versus" maps to Ranked.
            if (mode == null)
                return GameModes.None;

            switch (mode)
            {
                case "Campaign":
                    return GameModes.Campaign;
                case "Versus":
                    return GameModes.Ranked;
                case "Survival":
                    return GameModes.Gauntlet;
                case "Forge":
                    return GameModes.Forge;
                case "Draft":
                    return GameModes.Draft;
                case "Demo":
                    return GameModes.Demo;
                default:
                    return GameModes.None;
            }
        }
    }
}
