/*
 * Checks EnterTournament, the command that takes a player back to a tournament, against a local
 * AsyncWargSession that is fed hand-written tournament messages. The constructor clears all
 * contexts, welcomes the session at the fixed time Now, and creates the session, command and
 * tournament providers. It marks each of them DontDestroyOnLoad so they survive the scene loads in
 * the tests. announce sends one tournament whose times are offsets from Now. Each test loads a
 * starting scene, announces a tournament that is open, cancelled or past its entry closing, runs
 * the command and waits for the scene it should end in.
 */
using System.Collections.Generic;
using phoenix;
using phoenix.command;
using phoenix.tournament.command;
using solnerex.core.asynctournament;
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.tournament;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// Going back to a tournament after its game (PlayMatch's way out of a tournament match): EnterTournament keeps the
    /// tournament in the "TournamentContext" and opens the tournament scene, or the landing when the tournament was cancelled.
    public class EnterTournamentTests : TestEngine
    {
        /// <summary>
        /// Fixed clock value given to Welcomed; every tournament time below is an offset from it.
        /// </summary>
        const long Now = 1000000;
        readonly AsyncWargSession session = new AsyncWargSession();

        public EnterTournamentTests()
        {
            ContextObjectUtil.RemoveAllContexts();
            session.Welcomed(new List<string>(), Now);
            var provider = Create<SessionProvider>();
            provider.gameObject.AddComponent<SessionOptions>();
            provider.Initialize(session);
            Create<CommandExecutor>();
            Create<AsyncTournamentsProvider>();
            // Every MonoBehaviour created so far survives the scene loads; TransitionMutex is
            // created after this loop, so it is kept separately.
            foreach (var kept in Object.FindObjectsOfType<MonoBehaviour>()) Object.DontDestroyOnLoad(kept.gameObject);
            Object.DontDestroyOnLoad(Create<TransitionMutex>().gameObject);
            EngineLoop.Frame();
        }

        void announce(string id, long entryClosing, bool cancelled)
        {
            // With Now = 1000000 the tournament previews at 995000, starts at 999000, resolves at
            // 1600000 and disappears at 1900000; the caller gives entryClosing and cancelled.
            session.Receive("{\"type\":\"AsyncTournaments\",\"tournaments\":[{\"id\":\"" + id + "\",\"previewTime\":" + (Now - 5000) +
                            ",\"startTime\":" + (Now - 1000) + ",\"entryClosingTime\":" + entryClosing + ",\"resolutionTime\":" + (Now + 600000) +
                            ",\"disappearTime\":" + (Now + 900000) + ",\"cancelled\":" + (cancelled ? "true" : "false") + "}]}");
            // One frame lets the tournaments provider take in the message before the command looks
            // up the tournament.
            EngineLoop.Frame();
        }

        [Fact]
        public void EnteringAnOpenTournamentKeepsItInTheContextAndOpensTheTournamentScene()
        {
            SceneManager.LoadScene("Landing");
            EngineLoop.Frame();
            announce("t-7", Now + 60000, false);

            CommandUtil.Execute(new EnterTournament(new TournamentID("t-7")));

            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Tournaments, 5f));
            // The context is found by CreateTournamentContext.ContextName and must hold the id
            // that was entered.
            var context = ContextObjectUtil.GetContextObjectByComponent<TournamentContext>(CreateTournamentContext.ContextName);
            Assert.Equal(new TournamentID("t-7"), context.TournamentID);
        }

        [Fact]
        public void ACancelledTournamentSendsThePlayerToTheLandingInstead()
        {
            SceneManager.LoadScene("Events");
            EngineLoop.Frame();
            announce("t-8", Now + 60000, true);

            CommandUtil.Execute(new EnterTournament(new TournamentID("t-8")));

            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Landing, 5f));
            // One more frame checks that the landing is not then replaced by the tournament scene.
            EngineLoop.Frame();
            Assert.NotEqual(PhxScenes.Tournaments, PhxScenesUtil.GetCurrentPhxScene());
        }

        [Fact]
        public void ATournamentWhoseEntryHasClosedIsStillEnteredToSeeItsResults()
        {
            SceneManager.LoadScene("Events");
            EngineLoop.Frame();
            // Entry closed one tick before Now, yet the tournament scene still opens.
            announce("t-9", Now - 1, false);

            CommandUtil.Execute(new EnterTournament(new TournamentID("t-9")));

            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Tournaments, 5f));
        }
    }
}
