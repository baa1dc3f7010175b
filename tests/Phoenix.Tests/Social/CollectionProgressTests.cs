using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.sets;
using phoenix.login.commands;
using phoenix.preferences;
using phoenix.profile;
using phoenix.profile.renderer;
using Phoenix.Tests.UI;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using solnerex.core.networking.wargServer;
using solnerex.core.platform.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// The profile's collection completion, from the sets, cards and collection that alice's session loads from the server.
    public class CollectionProgressTests : UiTest
    {
        readonly Gateway gateway;
        readonly Platform platform;

        public CollectionProgressTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            platform = new Platform(accounts);
            platform.Start("http://127.0.0.1:0").Wait();
            gateway = new Gateway(accounts, data);
            Store.Answer(gateway);
            Sets.Answer(gateway);
            gateway.Start(0);
            Prefs.Reset();
            Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
            PlatformProvider.ClearToken();
            Create<PlatformProvider>();
            var session = Create<SessionProvider>();
            session.gameObject.AddComponent<SessionOptions>();
            var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" }, { "Screen.Dpi", "-1" } });
            var connector = new GatewayConnector("127.0.0.1", gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, LogType.Error));
            var connection = new AsyncConnection(connector);
            Run(new Connect(connection, connector));
            Run(new Authenticate(connection, "alice", "wonderland"));
            session.Initialize(connection.Session);
            var executor = Create<CommandExecutor>();
            Create<Archetypes>().SetSource(new WargArchetypesSource(session, executor, new PhoenixArchetypes(), null, 3));
            var collection = Create<Collection>();
            collection.SetSource(new WargCollectionSource(session));
            var sets = Create<SetFiltersProvider>();
            EngineLoop.Frame();
            Run(new LoadAsyncData(collection, sets));
            Assert.True(EngineLoop.RunUntil(() => Archetypes.Find().Initialized, 5f));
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
        public void TheSetsCompletionShowsByRarityAndTheChosenTabIsKept()
        {
            var screen = new GameObject("collectionStatus").AddComponent<SubscriptionProvider>();
            screen.gameObject.AddComponent<DataForCollectionCounts>();
            var commons = Child<Text>(screen.gameObject, "commons").gameObject.AddComponent<CollectionCompleteRenderer>();
            Set(commons, "Rarity", phoenix.enums.Rarities.Common);
            var rares = Child<Text>(screen.gameObject, "rares").gameObject.AddComponent<CollectionCompleteRenderer>();
            Set(rares, "Rarity", phoenix.enums.Rarities.Rare);
            var fill = Child<Image>(screen.gameObject, "fill").gameObject.AddComponent<CollectionProgressRenderer>();
            var playset = Child<Toggle>(screen.gameObject, "playset").gameObject.AddComponent<CollectionStatusDisplayToggle>();
            playset.statusTab = CollectionProgressData.CollectionStatusTab.Playset;
            Frames(3);

            // set one (the micro set is left out): 1 of 2 commons, 1 of 1 rare, 2 of its 3 cards
            var progress = screen.Data.GetOne<CollectionProgressData>();
            Assert.Equal(1, progress.SetCount);
            Assert.Equal("set.one.name", progress.DisplayedSetName);
            Assert.Equal("50%", commons.GetComponent<Text>().text);
            Assert.Equal("100%", rares.GetComponent<Text>().text);
            Assert.Equal(0.66f, fill.GetComponent<Image>().fillAmount, 3);

            // no premium copies: no playsets
            playset.Event_ToggleStatusDisplay();
            Frames(2);
            Assert.Equal("0%", commons.GetComponent<Text>().text);
            Assert.True(playset.GetComponent<Toggle>().isOn);
            Assert.Equal((int)CollectionProgressData.CollectionStatusTab.Playset, Prefs.Instance.LastSelectedCollectionStatusTab.Get().Get());
        }
    }
}
