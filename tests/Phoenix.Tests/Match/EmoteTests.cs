/*
 * Runs a platform service and a game gateway on local ports and logs two accounts in through the
 * gateway. One login becomes the client's session, with its account, social and chat providers;
 * the other is the opponent's bare session. A match between them is then started. The first test
 * sends emotes both ways and then mutes the opponent. The second runs a scripted emote through the
 * command path and watches the bubble and the command's completion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using phoenix.attributes;
using phoenix.chat;
using phoenix.data;
using phoenix.login.commands;
using phoenix.match.emotes;
using phoenix.match.messages;
using phoenix.match.playerspeech;
using phoenix.preferences;
using phoenix.projects.phoenix.data.social;
using Phoenix.Tests.UI;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.chat.messages.outgoing;
using solnerex.core.commands;
using solnerex.core.eventTriggers.commands;
using solnerex.core.eventTriggers.messages.incoming;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// Emotes in a match of alice against her friend erin on the stand-in server: alice's emote goes to erin as a
    /// private chat line, and erin's reaches alice's opponent bubble for two seconds, unless alice has muted her.
    public class EmoteTests : UiTest
    {
        readonly Platform platform;
        readonly Gateway gateway;
        readonly AsyncWargSession erin;
        readonly List<PrivateChat> erinHeard = new List<PrivateChat>();
        readonly GameObject bubble;
        readonly Text text;

        public EmoteTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            // Both servers read their accounts from data.json beside the test assembly; port 0
            // lets each take a free port, read back through Url and Port.
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            platform.Start("http://127.0.0.1:0").Wait();
            gateway = new Gateway(accounts, data);
            GameServer.Rewards.Answer(gateway);
            FriendMessages.Answer(gateway);
            gateway.Start(0);
            // Preferences are reset and pointed at this run's platform URL, and any stored token
            // is cleared, so nothing from an earlier test reaches the login.
            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            PlatformProvider.ClearToken();
            Create<PlatformProvider>();

            erin = connect("erin", "runner");
            // Received messages reach this listener when DispatchReceived is called, which the
            // test does inside its wait loop.
            erin.AddListener<PrivateChat>(erinHeard.Add);
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            var account = Create<AccountProvider>();
            account.SetFactory(new PhoenixAccount());
            account.SetSource(new WargAccountSource(account, session));
            Create<PhoenixSocialProvider>();
            var chat = Create<PhoenixChatProvider>();
            Create<CommandExecutor>();
            Create<EntitiesProvider>();
            Create<CurrentMatch>();
            // The client's session is connected only after its providers exist, and the login data
            // then has five seconds to bring chat up.
            session.Initialize(connect("alice", "wonderland"));
            Assert.True(EngineLoop.RunUntil(() => chat.Initialized, 5f));

            // the game against erin, as the server starts it: playmat 1, alice 2, erin 3
            CurrentMatch.Find().GameInitialized(JsonFx.Json.JsonReader.Deserialize<PhoenixSerializedGameState>("{\"gameID\":\"g1\"," +
                "\"playerAccounts\":[\"1005\",\"1001\"],\"entities\":[{\"entityID\":1},{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"}," +
                "{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"1005\"}]}"));

            // The bubble starts hidden and is bound to Player2 speech; its activeSelf is what both
            // tests watch.
            bubble = new GameObject("erin's bubble");
            bubble.SetActive(false);
            text = Create<Text>();
            Set(Create<PlayerSpeechCoordinator>(), "bubbles", new List<PlayerSpeechCoordinator.SpeechBubble>
            {
                new PlayerSpeechCoordinator.SpeechBubble { Source = PlayerSpeechCoordinator.SpeechSource.Player2, Bubble = bubble, Text = text },
            });
        }

        /// <summary>
        /// Clears the stored token so that each login starts without one, then connects and
        /// authenticates over the gateway and returns that connection's session.
        /// </summary>
        AsyncWargSession connect(string user, string password)
        {
            PlatformProvider.ClearToken();
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
            var connector = new GatewayConnector("127.0.0.1", gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
            var connection = new AsyncConnection(connector);
            Run(new Connect(connection, connector));
            Run(new Authenticate(connection, user, password));
            return connection.Session;
        }

        public override void Dispose()
        {
            gateway.Stop();
            platform.Stop().Wait();
            Prefs.Reset();
            base.Dispose();
        }

        [Fact]
        public void AnEmoteGoesToTheOpponentAndTheOpponentsShowsInHisBubbleUnlessMuted()
        {
            var send = Create<SendEmoteIfAble>();
            EngineLoop.Frame();
            send.SendEmote("hello");
            send.SendEmote("again");   // one emote until the emote panel closes
            // The opponent's session is polled for up to five seconds; exactly one line must
            // arrive, from account 1001, with the Emote purpose.
            Assert.True(EngineLoop.RunUntil(() => { erin.DispatchReceived(); return erinHeard.Count > 0; }, 5f));
            var heard = Assert.Single(erinHeard);
            Assert.Equal(new AccountID("1001"), heard.AccountID);
            Assert.Equal("hello", heard.Message);
            Assert.Equal("Emote", heard.Purpose);

            var muteLabel = Create<Text>();
            var processor = Create<PhoenixEmoteProcessor>();
            Set(processor, "muteText", muteLabel);

            // An emote written to account 1001 must show as localised emote text in the bubble,
            // raise no friends' chat notification, and close within three seconds.
            erin.Write(new PrivateChat(new AccountID("1001"), "gg", "Emote"));
            Assert.True(EngineLoop.RunUntil(() => bubble.activeSelf, 5f));
            Assert.Equal(L.LT("emote.gg"), text.text);
            Assert.False(UnityEngine.Object.FindObjectOfType<PhoenixChatProvider>().ChatData.HasChatNotification); // no line of the friends' chat
            Assert.True(EngineLoop.RunUntil(() => !bubble.activeSelf, 3f));

            // After muting, the label offers unmute, and a further emote must not open the bubble
            // within one second.
            processor.ToggleMute();
            Assert.Equal(L.LT("emote.unmute"), muteLabel.text);
            erin.Write(new PrivateChat(new AccountID("1001"), "wow", "Emote"));
            EngineLoop.RunUntil(() => bubble.activeSelf, 1f);
            Assert.False(bubble.activeSelf);
        }

        [Fact]
        public void AScriptedEmoteFromTheServerShowsInTheSpeakersBubbleAndHoldsTheMatchWhileBlocking()
        {
            // Source 3 is the opponent's player entity, shown in the Player2 bubble, and the
            // message key is shown as given. Because the emote is blocking, the command stays
            // incomplete while the bubble is open.
            var message = JsonFx.Json.JsonReader.Deserialize<RunClientAction>("{\"gameID\":\"g1\",\"clientAction\":{\"type\":\"PhoenixSpecialEmote\"," +
                "\"value\":{\"source\":3,\"msg\":\"boss.taunt\",\"blocking\":true,\"duration\":1}}}");
            var command = new RunClientActionCommand(message.ClientAction);
            CommandUtil.Execute(command);
            Assert.True(EngineLoop.RunUntil(() => bubble.activeSelf, 2f));
            Assert.Equal("boss.taunt", text.text);
            Assert.False(command.Completed);
            Assert.True(EngineLoop.RunUntil(() => command.Completed && !bubble.activeSelf, 3f));
        }
    }
}
