using Newtonsoft.Json.Linq;
using phoenix;
using phoenix.data;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.messages;
using solnerex.core.match.selection;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.UI
{
    public class MozTests : UiTest
    {
        readonly AsyncWargSession session = new AsyncWargSession();
        CurrentMatch match;
        Selection selection;

        void startMatch(string handler)
        {
            var provider = Create<SessionProvider>();
            provider.gameObject.AddComponent<SessionOptions>();
            provider.Initialize(session);
            Create<CommandExecutor>();
            var accounts = Create<AccountProvider>();
            accounts.SetFactory(new PhoenixAccount());
            accounts.Set(new SerializableAccount { AccountID = new AccountID("1001"), Username = "ada@example.com" });
            selection = Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<AnimationMatchData>();
            match = Create<CurrentMatch>();
            EngineLoop.Frame();
            session.Receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"" + handler + "\"}}");
            EngineLoop.Frame();
            EngineLoop.Frame();
            match.GameInitialized(JsonFx.Json.JsonReader.Deserialize<SerializedGameState>(
                "{\"gameID\":\"g1\",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1},{\"entityID\":7,\"parentID\":1},{\"entityID\":8,\"parentID\":1},{\"entityID\":30,\"parentID\":8}]}"));
        }

        PlayerInteractionReporter reporter()
        {
            var reporter = Create<PlayerInteractionReporter>();
            EngineLoop.Frame();
            return reporter;
        }

        DataComposition card(int id)
        {
            return match.AnimationEntities.All[new EntityID(id)].Composition;
        }

        string sent()
        {
            string json;
            return session.TryTakeOutgoing(out json) ? json : null;
        }

        [Fact]
        public void HoveringACardInAPvpGameTellsTheServerWhoLooksAtWhatAndLeavingEndsIt()
        {
            startMatch("PhoenixVersus");
            var reporter = this.reporter();

            reporter.OnPlayerMozStarts(card(30));
            Assert.True(JToken.DeepEquals(JObject.Parse(
                "{\"type\":\"PlayerInteractedWithEntity\",\"gameID\":\"g1\",\"interacter\":8,\"flavor\":\"INTERACTION_WITH_CARD\",\"entityID\":30}"),
                JObject.Parse(sent())));
            reporter.OnPlayerMozStarts(card(30));
            Assert.Null(sent());

            reporter.OnPlayerMozStops(card(30));
            var ended = JObject.Parse(sent());
            Assert.Equal("INTERACTION_WITH_CARD", (string)ended["flavor"]);
            Assert.Null((string)ended["entityID"]);
        }

        [Fact]
        public void NothingIsReportedInAGameAgainstTheComputer()
        {
            startMatch("PhoenixSolitaire");
            var reporter = this.reporter();
            reporter.OnPlayerMozStarts(card(30));
            Assert.Null(sent());
        }

        [Fact]
        public void NothingIsReportedDuringARevealNorTooSoonAfterTheLastCard()
        {
            startMatch("PhoenixVersus");
            var reporter = this.reporter();
            selection.CurrentChoice = new Reveal();
            reporter.OnPlayerMozStarts(card(30));
            Assert.Null(sent());

            selection.CurrentChoice = null;
            var later = Time.unscaledTime + 0.2f;
            EngineLoop.RunUntil(() => Time.unscaledTime > later);
            reporter.OnPlayerMozStarts(card(30));
            Assert.NotNull(sent());
            reporter.OnPlayerMozStarts(card(7));
            Assert.Null(sent());
        }

        class Reveal : IRevealChoice {}
    }
}
