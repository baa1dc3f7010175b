/*
 * Runs the advanced campaign game request end to end against an in-process platform and gateway,
 * both loaded from data.json. The constructor connects and authenticates a gateway session and
 * sets up the account and matchmaking components. Each test then executes
 * StartAdvancedCampaignGame for one campaign node. An available node's match starts, and the
 * command finishes only after CurrentMatch receives the game state. A locked node's request ends
 * in error with no match. Dispose stops both servers and clears the token and preferences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using phoenix.advancedCampaign.command;
using phoenix.attributes;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data;
using phoenix.enums;
using phoenix.login.commands;
using phoenix.matchmaking;
using phoenix.preferences;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.messages;
using solnerex.core.match.selection;
using solnerex.core.matchmaking;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using Xunit;
using Statuses = solnerex.core.matchmaking.Statuses;

namespace Phoenix.Tests.Play
{
    /// A campaign node's game asked of the game server (its stand-in): the node's match starts, a locked node is refused.
    public class CampaignGameServerTests : TestEngine
    {
        /// <summary>
        /// The campaign both tests use; each picks a different node in it.
        /// </summary>
        static readonly CampaignID Tutorial = new CampaignID("cb52ce9a-86f2-4840-a82a-35444d73bd23");

        readonly Platform platform;
        readonly Gateway gateway;
        readonly CurrentMatch match;

        public CampaignGameServerTests()
        {
            // Drops contexts left by earlier tests and loads the attribute definitions before any
            // match data is read.
            ContextObjectUtil.RemoveAllContexts();
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            // Both servers are built over this one loaded account set.
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            // Port 0 lets the server take a free port; its Url then reports the chosen one, as
            // gateway.Port does below.
            platform.Start("http://127.0.0.1:0").Wait();
            gateway = new Gateway(accounts, data);
            Campaigns.Answer(gateway);
            gateway.Start(0);

            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            // Clears any cached token so the provider does not reuse one from another test.
            PlatformProvider.ClearToken();
            Create<PlatformProvider>();
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
            var connector = new GatewayConnector("127.0.0.1", gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
            var connection = new AsyncConnection(connector);
            // Connect must come before Authenticate, and only after both does SessionProvider get
            // the connection's session.
            Run(new Connect(connection, connector));
            Run(new Authenticate(connection, "alice", "wonderland"));
            session.Initialize(connection.Session);

            Create<CommandExecutor>();
            var account = Create<AccountProvider>();
            // The account is set by hand to the name used in Authenticate, together with an
            // account ID.
            account.SetFactory(new PhoenixAccount());
            account.Set(new SerializableAccount { AccountID = new AccountID("1001"), Username = "alice" });
            Create<MatchmakingProvider>().SetSource(new PhoenixMatchmaking(session));
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            match = Create<CurrentMatch>();
            // One frame lets the created components start before a test runs.
            EngineLoop.Frame();
        }

        public override void Dispose()
        {
            gateway.Stop();
            platform.Stop().Wait();
            PlatformProvider.ClearToken();
            Prefs.Reset();
            base.Dispose();
        }

        [Fact]
        public void AnAvailableNodesGameStartsItsSolitaireMatch()
        {
            // a node without deck select plays with the campaign's deck: no SelectDeck
            var start = new StartAdvancedCampaignGame(Tutorial, new CampaignID("7d1e0000-0000-4000-8000-000000000002"), null);
            // The wait of up to 5 seconds ends when the gateway's answer puts CurrentMatch into a
            // match.
            CommandUtil.Execute(start);
            Assert.True(EngineLoop.RunUntil(() => match.InMatch, 5f), "no match was found");
            Assert.Equal(Statuses.Started, start.RequestState.Status);
            // The node's game is not PvP; the solitaire ID, the Story mode and the Campaign mode
            // in the MatchRequest context all come from the gateway's data.
            Assert.False(match.IsPVPGame);
            Assert.Equal("123805c6-0000-4000-8000-000000000002", match.SolitaireID.ToString());
            Assert.Equal(GameModes.Story, match.Mode);
            Assert.Equal(GameModes.Campaign, ContextObjectUtil.GetContextObjectByComponent<phoenix.data.context.GameMode>(
                phoenix.play.commands.MatchRequest.ContextName).Mode);

            // The command stays open after the match starts and completes only once the game state
            // is initialized with the matched game ID.
            match.GameInitialized(JsonFx.Json.JsonReader.Deserialize<SerializedGameState>(
                "{\"gameID\":\"" + match.GameID + "\",\"gameOptions\":{},\"playerAccounts\":[\"1001\",\"0\"],\"entities\":[{\"entityID\":1}]}"));
            Assert.True(EngineLoop.RunUntil(() => start.Completed, 2f));
            Assert.True(start.Status().Succeeded);
        }

        [Fact]
        public void ALockedNodesGameIsRefused()
        {
            var start = new StartAdvancedCampaignGame(Tutorial, new CampaignID("7d1e0000-0000-4000-8000-000000000003"), null);
            CommandUtil.Execute(start);
            Assert.True(EngineLoop.RunUntil(() => start.Completed, 5f));
            // A locked node ends in Statuses.Error with a failed command and no match.
            Assert.Equal(Statuses.Error, start.RequestState.Status);
            Assert.True(start.Status().Failed);
            Assert.False(match.InMatch);
        }
    }
}
