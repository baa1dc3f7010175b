using Newtonsoft.Json.Linq;
using phoenix.collection;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.session;
using solnerex.core.switchboard;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Start
{
    /// The collection as Login sets it: Collection with the WaryWargCollectionSource, and the switchboard that chooses it.
    public class CollectionTests : TestEngine
    {
        const string Card = "9ef7663e-da54-45eb-8e1d-fb4d00fb94f0";
        readonly SessionProvider session;
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly Collection collection;

        public CollectionTests()
        {
            session = Create<SessionProvider>();
            session.Initialize(wargSession);
            collection = Create<Collection>();
        }

        string nextOutgoing()
        {
            string json;
            return wargSession.TryTakeOutgoing(out json) ? json : null;
        }

        static void passSeconds(float seconds)
        {
            var until = Time.unscaledTime + seconds;
            while (Time.unscaledTime < until) EngineLoop.Frame();
        }

        void receive(string json)
        {
            wargSession.Receive(json);
            EngineLoop.Frame();
        }

        [Fact]
        public void TheWaryCollectionCountsFromTheAnswerAndTheChangesAfterIt()
        {
            collection.SetSource(new WaryWargCollectionSource(session));
            Assert.Equal("{\"type\":\"GetCollectionCount\"}", nextOutgoing());
            Assert.False(collection.Initialized);

            receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[{\"archetypeID\":\"" + Card + "\",\"tradable\":2,\"nontradable\":1}]}");
            Assert.True(collection.Initialized);
            Assert.Equal(3, collection.GetTotalCount(new ArchetypeID(Card)));

            passSeconds(51);
            receive("{\"type\":\"ItemsRemovedFromCollection\",\"items\":[{\"archetypeID\":\"" + Card + "\",\"tradable\":true}]}");
            Assert.Equal(1, collection.CardCounts[new ArchetypeID(Card)].Tradable);
            Assert.Null(nextOutgoing());
        }

        [Fact]
        public void ACountBelowZeroIsReportedAndKeptAtZero()
        {
            collection.SetSource(new WaryWargCollectionSource(session));
            nextOutgoing();
            receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[{\"archetypeID\":\"" + Card + "\",\"tradable\":0,\"nontradable\":1}]}");
            passSeconds(51);

            receive("{\"type\":\"ItemsRemovedFromCollectionById\",\"items\":[{\"archetypeID\":\"" + Card + "\",\"tradable\":1,\"nontradable\":1}]}");

            Assert.Equal(0, collection.GetTotalCount(new ArchetypeID(Card)));
            var error = JObject.Parse(nextOutgoing());
            Assert.Equal("LogClientError", (string)error["type"]);
            Assert.Equal("True", (string)error["data"]["IsTradable"]);
        }

        [Fact]
        public void AChangeSoonAfterTheCountAsksForTheCountAgain()
        {
            collection.SetSource(new WaryWargCollectionSource(session));
            nextOutgoing();
            receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[]}");

            receive("{\"type\":\"ItemsAddedToCollection\",\"items\":[{\"archetypeID\":\"" + Card + "\",\"tradable\":false}]}");

            Assert.Equal(1, collection.GetTotalCount(new ArchetypeID(Card)));
            Assert.Equal("{\"type\":\"GetCollectionCount\"}", nextOutgoing());
        }

        [Fact]
        public void TheSwitchboardOpensOnlyTheFeaturesTheServerOpens()
        {
            var switchboard = Create<FeatureSwitchboard>();
            Assert.False(switchboard.GetStatus("ReRequestCollection").Open);

            switchboard.Request();
            Assert.Equal("{\"type\":\"GetFeatureStatuses\"}", nextOutgoing());
            receive("{\"type\":\"FeatureStatuses\",\"features\":{\"ReRequestCollection\":true,\"eventFeature\":false}}");

            Assert.True(switchboard.Initialized);
            Assert.True(switchboard.GetStatus("ReRequestCollection").Open);
            Assert.False(switchboard.GetStatus("eventFeature").Open);
            Assert.False(switchboard.GetStatus("rankedMatchfeature").Open);
        }
    }
}
