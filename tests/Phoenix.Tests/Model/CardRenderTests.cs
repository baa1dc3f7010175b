/*
 * Builds card renderers on bare game objects and checks what they display from the card data they
 * are given. Each test adds a SubscriptionProvider whose Data is a DataComposition of card data
 * objects, then adds the renderer, activates the object and steps two frames before reading the
 * result. The health test then updates the attributes in place and steps one more frame to see the
 * change follow.
 */
using phoenix.attributes;
using phoenix.cards.renderComponents;
using phoenix.data.Cards;
using phoenix.match.data.player;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.match;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Model
{
    /// Card renderers reading the card data: health text and colour, the avatar's premium mesh.
    public class CardRenderTests : TestEngine
    {
        /// <summary>
        /// Registers the definitions on every call, then fills a new attribute set. With no
        /// arguments it yields an empty set, which the no-health test relies on.
        /// </summary>
        static MutableAttributes attributes(params IAttribute[] values)
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var attrs = new MutableAttributes();
            attrs.Update(values);
            return attrs;
        }

        [Fact]
        public void AUnitsHealthShowsItsValueAndTurnsRedWhenDamagedInAMatch()
        {
            var attrs = attributes(new ReadOnlyAttribute<int?>(PhoenixAttributes.Health.Key, 4, 4, null));
            var go = new GameObject("health");
            // The object stays inactive while components are added and configured, so Unity runs
            // their Awake only at SetActive(true), once everything is wired.
            go.SetActive(false);
            var text = go.AddComponent<FreeTypePluginTextArea>();
            go.AddComponent<SubscriptionProvider>().Data = new DataComposition(new CardStatsData(attrs), new EntityComponent(new EntityID(7)));
            go.AddComponent<HealthRenderer>();
            go.SetActive(true);
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Equal("4", text.Text);
            Assert.Equal(Color.white, text.InitialColor);

            // Only the first value drops, from 4 to 1, while the second stays 4. One frame later
            // the text reads 1 and its colour turns red.
            attrs.Update(new IAttribute[] { new ReadOnlyAttribute<int?>(PhoenixAttributes.Health.Key, 1, 4, null) });
            EngineLoop.Frame();
            Assert.Equal("1", text.Text);
            Assert.Equal(Color.red, text.InitialColor);
        }

        [Fact]
        public void ACardWithoutHealthShowsNone()
        {
            var go = new GameObject("spell");
            go.SetActive(false);
            var text = go.AddComponent<FreeTypePluginTextArea>();
            // The text is preset so the assertion proves the renderer clears it when the card has
            // no health attribute.
            text.Text = "9";
            go.AddComponent<SubscriptionProvider>().Data = new DataComposition(new CardStatsData(attributes()));
            go.AddComponent<HealthRenderer>();
            go.SetActive(true);
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Equal(string.Empty, text.Text);
        }

        [Fact]
        public void APremiumAvatarGetsThePremiumMesh()
        {
            var attrs = attributes(new ReadOnlyAttribute<bool?>(PhoenixAttributes.IsPremium.Key, true, true, null));
            var regular = new Mesh();
            var premium = new Mesh();
            var go = new GameObject("avatar");
            go.SetActive(false);
            var mesh = go.AddComponent<SkinnedMeshRenderer>();
            go.AddComponent<SubscriptionProvider>().Data = new DataComposition(new AvatarData(attrs));
            var selector = go.AddComponent<AvatarMeshSelector>();
            // Both meshes sit in non-public instance fields, so they are set here by reflection.
            // Two distinct meshes let Assert.Same tell which one the selector chose.
            typeof(AvatarMeshSelector).GetField("regularMesh", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(selector, regular);
            typeof(AvatarMeshSelector).GetField("premiumMesh", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(selector, premium);
            go.SetActive(true);
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Same(premium, mesh.sharedMesh);
        }
    }
}
