using phoenix.preferences;
using phoenix.profile;
using phoenix.profile.renderer;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// The profile's collection completion, from the sets, cards and collection that alice's session loads from the server.
    public class CollectionProgressTests : Server.ServerTest
    {
        /// <summary>
        /// Adds a Text label under the screen with a CollectionCompleteRenderer for one rarity.
        /// Rarity is a non-public field, so it is set by reflection and this name must follow any
        /// rename in CollectionCompleteRenderer.
        /// </summary>
        static CollectionCompleteRenderer percentage(GameObject screen, phoenix.enums.Rarities rarity)
        {
            var label = new GameObject(rarity.ToString()).AddComponent<Text>();
            label.transform.SetParent(screen.transform, false);
            var renderer = label.gameObject.AddComponent<CollectionCompleteRenderer>();
            typeof(CollectionCompleteRenderer).GetField("Rarity", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(renderer, rarity);
            return renderer;
        }

        static T child<T>(GameObject screen) where T : Component
        {
            var child = new GameObject(typeof(T).Name);
            child.transform.SetParent(screen.transform, false);
            return child.AddComponent<T>();
        }

        [Fact]
        public void TheSetsCompletionShowsByRarityAndTheChosenTabIsKept()
        {
            LogIn("alice", "wonderland");
            var screen = new GameObject("collectionStatus").AddComponent<SubscriptionProvider>();
            screen.gameObject.AddComponent<DataForCollectionCounts>();
            var commons = percentage(screen.gameObject, phoenix.enums.Rarities.Common);
            var rares = percentage(screen.gameObject, phoenix.enums.Rarities.Rare);
            var fill = child<Image>(screen.gameObject).gameObject.AddComponent<CollectionProgressRenderer>();
            var playset = child<Toggle>(screen.gameObject).gameObject.AddComponent<CollectionStatusDisplayToggle>();
            playset.statusTab = CollectionProgressData.CollectionStatusTab.Playset;
            // Several frames let the collection data arrive and the labels and fill draw from it.
            // Fewer may leave them at their initial values.
            for (int i = 0; i < 3; i++) EngineLoop.Frame();

            // set one (the micro set is left out): alice owns one of its two commons (not Ash Wolf) and its rare (the basic power is of no rarity counted)
            var progress = screen.Data.GetOne<CollectionProgressData>();
            Assert.Equal(1, progress.SetCount);
            Assert.Equal("set.one.name", progress.DisplayedSetName);
            Assert.Equal("50%", commons.GetComponent<Text>().text);
            Assert.Equal("100%", rares.GetComponent<Text>().text);
            Assert.Equal(0.66f, fill.GetComponent<Image>().fillAmount, 2); // two of the three cards counted

            // no premium copies: no playsets
            playset.Event_ToggleStatusDisplay();
            // The toggle's change reaches the labels only on a later frame, so two frames are
            // given before reading them.
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Equal("0%", commons.GetComponent<Text>().text);
            Assert.True(playset.GetComponent<Toggle>().isOn);
            // The chosen tab is stored as its int value in the preferences, so it survives into a
            // later session.
            Assert.Equal((int)CollectionProgressData.CollectionStatusTab.Playset, Prefs.Instance.LastSelectedCollectionStatusTab.Get().Get());
        }
    }
}
