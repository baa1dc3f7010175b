/*
 * Plays one game of a tournament run from start to end. The test logs in, asks for the run's next
 * game, answers the deck select that opens, waits for the playmat to load, then resigns. The
 * resignation must raise the run's losses to two while wins stay at two. The end screen's Continue
 * button then returns to the Tournaments scene, and the finished game's state is cleared.
 */
using System.Linq;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.match.commands;
using phoenix.matchmaking;
using phoenix.tournament.command;
using Phoenix.Tests.Server;
using solnerex.core.asynctournament;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.tournament;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Tournament
{
    /// Bob's weekly run (two wins, a loss) plays its next game on the servers' stand-in, as the run's play button asks
    /// for it (a run that may switch decks: the deck select first).
    public class TournamentGameTests : ServerTest
    {
        static readonly TournamentID Weekly = new TournamentID("weekly-open");

        [Fact]
        public void ARunsGameIsPlayedAgainstTheComputerAndItsResultGoesIntoTheRun()
        {
            LogIn("bob", "builder");
            var tournaments = AsyncTournamentsProvider.Find();
            Playmat.MatchObjects();
            // BuildOnLoad gives back a function, called again below, whose result is null until
            // the playmat is built.
            var built = Playmat.BuildOnLoad();

            CommandUtil.Execute(new RequestTournamentGameCommand(tournaments.GetTournamentProgress(Weekly).EntryID));
            // The request opens a deck select first; the test answers it by setting Deck and
            // SelectionMade on the SelectedDeck component.
            Assert.True(EngineLoop.RunUntil(() => ContextObjectUtil.HasContextObject(SelectDeck.ContextName), 5f), "no deck select");
            var picked = ContextObjectUtil.GetContextObjectByComponent<SelectedDeck>(SelectDeck.ContextName);
            picked.Deck = Decks.Find().All.Values.Single(d => d.Name == "Stone");
            picked.SelectionMade = true;
            // The Keep button turning interactable is the test's sign that the playmat has loaded.
            Assert.True(EngineLoop.RunUntil(() => built() != null && built().Keep != null && built().Keep.interactable, 60f), "the playmat did not load");
            var match = phoenix.data.CurrentMatch.Find();
            Assert.Equal(phoenix.enums.GameModes.Event, match.Mode);

            CommandUtil.Execute(new ResignMatchCommand(match.GameID));
            // Losses rise from one to two while wins stay at two, so only the resignation is added
            // to the run.
            Assert.True(EngineLoop.RunUntil(() => tournaments.GetTournamentProgress(Weekly)?.Losses == 2, 60f), "the loss was not recorded");
            Assert.Equal(2, tournaments.GetTournamentProgress(Weekly).Wins);
            Assert.True(EngineLoop.RunUntil(() => ContextObjectUtil.HasContextObject(PlayMatch.MATCH_ENDED_CONTEXT_NAME), 10f), "no end screen");
            built().Continue.onClick.Invoke(); // the end screen's: back to the tournament
            Assert.True(EngineLoop.RunUntil(() => phoenix.PhxScenesUtil.GetCurrentPhxScene() == phoenix.PhxScenes.Tournaments, 20f), "not back in the tournament");
            Assert.True(EngineLoop.RunUntil(() => match.GameState == null, 5f), "the finished game's data was kept for the run's next game");
        }
    }
}
