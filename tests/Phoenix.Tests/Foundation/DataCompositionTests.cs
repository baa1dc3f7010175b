/*
 * Checks how a DataComposition set on a SubscriptionProvider reaches a subscriber placed below it
 * in the hierarchy. A SetStatusOnComplete marker shows the completion flag it renders through its
 * own active state. Results become visible only after an engine frame. The last test checks
 * Clone's independence and lookup by type on a bare composition.
 */
using System;
using phoenix;
using phoenix.campaign;
using phoenix.login.data;
using solnerex.core.data.composition;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Foundation
{
    public class DataCompositionTests : TestEngine
    {
        /// <summary>
        /// Builds provider, then node, then marker, so the marker finds its provider through an
        /// intermediate object rather than as a direct child.
        /// </summary>
        static GameObject showCompletion(SubscriptionProvider provider)
        {
            var node = new GameObject("node");
            node.transform.SetParent(provider.transform);
            var marker = new GameObject("complete marker");
            marker.transform.SetParent(node.transform);
            marker.AddComponent<SetStatusOnComplete>();
            return marker;
        }

        [Fact]
        public void VersionedSubscriberRendersAtStartAndOnlyWhenItsModelsVersionChanges()
        {
            var provider = Create<SubscriptionProvider>();
            var completion = new IsCompleteData(false);
            provider.Data = new DataComposition(completion);
            var marker = showCompletion(provider);

            // The first frame renders at start: completion is false, so the marker is hidden.
            EngineLoop.Frame();
            Assert.False(marker.activeSelf);

            // Activating the marker by hand changes no model; with the version unchanged, three
            // frames pass without re-rendering and leave it active.
            marker.SetActive(true);
            for (int i = 0; i < 3; i++) EngineLoop.Frame();
            Assert.True(marker.activeSelf);

            // The test expects this assignment to change the version even though the value stays
            // false, so the next frame renders again and hides the marker.
            completion.IsComplete = false;
            EngineLoop.Frame();
            Assert.False(marker.activeSelf);
        }

        [Fact]
        public void SubscriberFollowsNewDataFromItsProviderEvenAtTheSameVersion()
        {
            var provider = Create<SubscriptionProvider>();
            provider.Data = new DataComposition(new IsCompleteData(true));
            var marker = showCompletion(provider);
            EngineLoop.Frame();
            Assert.True(marker.activeSelf);

            // A fresh composition whose model may carry the same version number still replaces
            // what the subscriber shows.
            provider.Data = new DataComposition(new IsCompleteData(false));
            EngineLoop.Frame();
            Assert.False(marker.activeSelf);
        }

        [Fact]
        public void CloneHoldsEachComponentsOwnCopyAndLookupsFindComponentsByType()
        {
            var original = new DataComposition
            {
                new SelectableData { Interactable = false },
                new PlayerRegistrationFieldData { ScreenNameText = "ash" }
            };

            // The clone holds its own copy of each component. Edits on the copy leave the
            // original's values, and each copied component points back to the copy as its
            // Composition.
            var copy = original.Clone();
            copy.GetOne<SelectableData>().Interactable = true;
            copy.GetOne<PlayerRegistrationFieldData>().ScreenNameText = "oak";

            Assert.False(original.GetOne<SelectableData>().Interactable);
            Assert.Equal("ash", original.GetOne<PlayerRegistrationFieldData>().ScreenNameText);
            Assert.Same(copy, copy.GetOne<SelectableData>().Composition);
            // A lookup made from one component searches its whole composition: asking
            // PlayerRegistrationFieldData for IVersionedModel yields its SelectableData sibling.
            Assert.Same(copy.GetOne<SelectableData>(), copy.GetOne<PlayerRegistrationFieldData>().GetOne<IVersionedModel>());
            // For an absent type, TryGetOne gives null while GetOne throws
            // InvalidOperationException.
            Assert.Null(copy.TryGetOne<IsCompleteData>());
            Assert.Throws<InvalidOperationException>(() => copy.GetOne<IsCompleteData>());
        }
    }
}
