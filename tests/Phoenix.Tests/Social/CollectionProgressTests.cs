using GameServer;
using phoenix.data.sets;
using phoenix.preferences;
using phoenix.profile;
using phoenix.profile.renderer;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// The profile's collection completion, from the sets, cards and collection that alice's session loads from the server.
    public class CollectionProgressTests : Play.GameServerTest
    {
        public CollectionProgressTests() : base(Store.Answer, Sets.Answer)
        {
            var collection = Create<Collection>();
            collection.SetSource(new WargCollectionSource(Session));
            var sets = Create<SetFiltersProvider>();
            EngineLoop.Frame();
            Run(new LoadAsyncData(collection, sets));
            Assert.True(EngineLoop.RunUntil(() => Archetypes.Find().Initialized, 5f));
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
