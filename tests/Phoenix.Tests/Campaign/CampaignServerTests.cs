/*
 * Runs a campaign cinematic and rebuilds the puzzle context against local platform and gateway
 * servers that answer from data.json. The constructor starts both servers on free ports and points
 * the client's preferences at the platform. It then creates the client providers, keeps them
 * across scene loads, connects and authenticates over the gateway, and waits for the account.
 * Finally it hands the archetypes two campaign archetypes built by campaign. Each test first waits
 * for the campaign or puzzle provider to fill from the server. Dispose stops both servers and
 * resets the stored token and the preferences that the constructor changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using phoenix.advancedCampaign;
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.attributes;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.cinematics;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.enums;
using phoenix.login.commands;
using phoenix.matchmaking;
using phoenix.notifications;
using phoenix.preferences;
using phoenix.puzzles;
using phoenix.puzzles.data;
using phoenix.puzzles.subscribers;
using Phoenix.Tests.UI;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.matchmaking;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Campaign
{
    /// Campaign cinematics and puzzles against the game server's stand-in, for bob, whose nodes
    /// are a cinematic of the tutorial campaign and a puzzle.
    public class CampaignServerTests : UiTest
    {
        /// <summary>
        /// Tutorial is the campaign whose single chapter-0 node the cinematic test plays; Puzzles
        /// is the campaign whose nodes the reconnect test waits for.
        /// </summary>
        static readonly CampaignID Tutorial = new CampaignID("cb52ce9a-86f2-4840-a82a-35444d73bd23"),
            Puzzles = new CampaignID("9e220000-0000-4000-8000-000000000001"), Cinematic = new CampaignID("7d1e0000-0000-4000-8000-000000000011");

        readonly Platform platform;
        readonly Gateway gateway;
        readonly AdvancedCampaignProvider campaigns;
        readonly PuzzleProvider puzzles;
        readonly CurrentMatch match;

        public CampaignServerTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            // The account and campaign data that both servers answer from, read from the test's
            // base directory.
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            // Port 0 lets the system choose a free port; platform.Url then gives the actual
            // address, and Wait blocks until the server is listening.
            platform.Start("http://127.0.0.1:0").Wait();
            gateway = new Gateway(accounts, data);
            // Campaign and rewards answers are registered before the gateway starts, so they are
            // in place for the first request.
            Campaigns.Answer(gateway);
            GameServer.Rewards.Answer(gateway); // the account
            // Port 0 again; the chosen port is read back as gateway.Port for the connector below.
            gateway.Start(0);

            // Resetting the preferences and clearing the token makes the platform provider use
            // this run's platform URL, with no token left from an earlier test.
            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            PlatformProvider.ClearToken();
            Create<PlatformProvider>();
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            Create<CommandExecutor>();
            var account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            var archetypes = Create<Archetypes>();
            Create<PhoenixNotificationProvider>();
            campaigns = Create<AdvancedCampaignProvider>();
            puzzles = Create<PuzzleProvider>();
            Create<MatchmakingProvider>().SetSource(new PhoenixMatchmaking(session));
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            match = Create<CurrentMatch>();
            Create<TransitionMutex>();
            // Keeps every provider created so far across scene loads, since both tests load
            // scenes.
            foreach (var kept in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) UnityEngine.Object.DontDestroyOnLoad(kept.gameObject);
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
            var connector = new GatewayConnector("127.0.0.1", gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
            var connection = new AsyncConnection(connector);
            // Connect and Authenticate run in that order; the session is initialised only
            // afterwards, from the authenticated connection.
            Run(new Connect(connection, connector));
            Run(new Authenticate(connection, "bob", "builder"));
            session.Initialize(connection.Session);
            account.SetSource(new WargAccountSource(account, session)); // bob's account as the server gives it (his avatar chosen)
            // Requests the account and waits up to 5f for it, so every test starts with the
            // account already in place.
            account.Request();
            Assert.True(EngineLoop.RunUntil(() => account.Initialized, 5f));
            // the campaigns' archetypes, as the login's data load brings them
            archetypes.Set(new[] { campaign(Tutorial, null), campaign(Puzzles, "Puzzle") });
            EngineLoop.Frame();
        }

        static ArchetypeComponent campaign(CampaignID id, string gameType)
        {
            // Builds the two attributes a campaign archetype carries here: its parent campaign ID
            // and its solitaire game type, which is null for the tutorial and "Puzzle" for the
            // puzzle campaign.
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[]
            {
                new ReadOnlyAttribute<CampaignID>(PhoenixAttributes.MicroCampaignParent.Key, id, id, null),
                new ReadOnlyAttribute<string>(PhoenixAttributes.SolitaireGameType.Key, gameType, gameType, null),
            });
            // The archetype ID is the campaign ID in string form, so the archetype and its
            // campaign share one key.
            return PhoenixArchetypes.CreateArchetype(new ArchetypeID(id.ToString()), attributes);
        }

        public override void Dispose()
        {
            // Stops the servers, then undoes the token and preference changes made by the
            // constructor, before the base class disposes.
            gateway.Stop();
            platform.Stop().Wait();
            PlatformProvider.ClearToken();
            Prefs.Reset();
            base.Dispose();
        }

        [Fact]
        public void AWatchedCinematicNodeIsCompleteAndTheCampaignsCompletionShows()
        {
            // Waits until the tutorial's nodes are sorted into at least one chapter; Single below
            // then requires chapter 0 to hold exactly one node.
            Assert.True(EngineLoop.RunUntil(() => campaigns.Initialized && campaigns.All[Tutorial].GetOne<AdvancedCampaignNodeData>().ChapterCount > 0, 5f));
            var node = campaigns.All[Tutorial].GetOne<AdvancedCampaignNodeData>().GetNodesForChapter(0).Single();
            Assert.False(node.GetOne<IsCompleteData>().IsComplete);
            // Creates a CinematicProvider whenever the Cinematic scene loads; the handler is
            // removed in finally so that it cannot act during later tests.
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> cinematicScene = (scene, mode) =>
            {
                if (scene.name == "Cinematic") Create<CinematicProvider>();
            };
            SceneManager.sceneLoaded += cinematicScene;
            try
            {
                SceneManager.LoadScene("AdvancedCampaign");
                EngineLoop.Frame();
                // The campaign context is created first, as entering the campaign screen would do,
                // and only then is the node's cinematic played.
                CommandUtil.Execute(new CreateAdvancedCampaignContext(Tutorial));
                var watch = new PlayAdvancedCampaignCinematic(Tutorial, node);
                CommandUtil.Execute(watch);
                // Allows up to 15f for the cinematic to run and end.
                Assert.True(EngineLoop.RunUntil(() => watch.Completed, 15f), "the cinematic did not end");
            }
            finally
            {
                SceneManager.sceneLoaded -= cinematicScene;
            }

            // Reads the node again instead of reusing node, because a new status replaces a node
            // with a new instance.
            var watched = campaigns.All[Tutorial].GetOne<AdvancedCampaignNodeData>().GetNodesForChapter(0).Single();
            Assert.True(watched.GetOne<IsCompleteData>().IsComplete);
            // its last node watched, the campaign is complete: the campaign select shows its completion
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Campaign", 5f));
        }

        [Fact]
        public void AfterAReconnectThePuzzleContextIsRebuiltFromTheMatchsSolitaire()
        {
            // Waits until the puzzle campaign holds at least one node, so the rebuilds below have
            // nodes to match against.
            Assert.True(EngineLoop.RunUntil(() => puzzles.Initialized && puzzles.All[Puzzles].GetOne<PuzzleNodesData>().GetAllNodes().Any(), 5f));
            SceneManager.LoadScene("Playmat");
            EngineLoop.Frame();
            // A solitaire ID that no puzzle node carries, so no context is built.
            puzzles.ReconstructPuzzlesContext(new solnerex.core.match.SolitaireID("123805c6-0000-4000-8000-000000000099"));
            Assert.False(ContextObjectUtil.HasContextObject("PuzzlesContext"));

            // A solitaire ID that does belong to a puzzle node, so the context is rebuilt with the
            // puzzle campaign as its category and that node's ID as the last played puzzle.
            puzzles.ReconstructPuzzlesContext(new solnerex.core.match.SolitaireID("123805c6-0000-4000-8000-000000000021"));
            var context = ContextObjectUtil.GetContextObjectByComponent<PuzzlesContext>("PuzzlesContext");
            Assert.Equal(Puzzles, context.LastPlayedCategoryID);
            Assert.Equal(new CampaignID("7d1e0000-0000-4000-8000-000000000021"), context.LastPlayedPuzzleID);
        }
    }
}
