/*
 * Initializes a match with two players: entity 2, owned by 1001, at 12 health, and entity 3, owned
 * by 2002, at 20. A main camera carries CameraShakeAnim. The totem has one Animator shared by two
 * triggers: one watches Player1's health against a threshold of 10, the other fires on the
 * camera's shake. Changing entity 2's health attribute drives the first trigger. Calling
 * PerformGenericShake drives the second with no frame in between.
 */
using phoenix.attributes;
using phoenix.data;
using phoenix.match.messages;
using phoenix.projects.phoenix.animation;
using phoenix.totems.triggerComponents;
using Phoenix.Tests.UI;
using solnerex.core.attributes;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// A totem on the playmat: its animator is triggered as its player's health, in the match's data, falls to the
    /// threshold and rises over it again (TriggerAnimOnPlayerHealthThreshold), and as the main camera shakes, with the
    /// shake's strength (TriggerAnimOnCameraShake).
    public class TotemTriggerTests : UiTest
    {
        [Fact]
        public void TheTotemIsTriggeredAsItsPlayersHealthCrossesTheThresholdAndAsTheCameraShakes()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(new AsyncWargSession());
            Create<EntitiesProvider>();
            Create<CurrentMatch>();
            Create<AnimationMatchData>();
            CurrentMatch.Find().GameInitialized(JsonFx.Json.JsonReader.Deserialize<PhoenixSerializedGameState>("{\"gameID\":\"g1\"," +
                "\"playerAccounts\":[\"1001\",\"2002\"],\"entities\":[{\"entityID\":1}," +
                "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\",\"attributes\":[{\"name\":" + PhoenixAttributes.Health.Key + ",\"value\":12}]}," +
                "{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\",\"attributes\":[{\"name\":" + PhoenixAttributes.Health.Key + ",\"value\":20}]}]}"));
            // The MainCamera tag makes this Unity's Camera.main.
            var camera = new GameObject("camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            var shake = camera.AddComponent<CameraShakeAnim>();

            var totem = new GameObject("totem");
            // Inactive while the private fields of both triggers are set.
            totem.SetActive(false);
            var animator = totem.AddComponent<Animator>();
            var health = totem.AddComponent<TriggerAnimOnPlayerHealthThreshold>();
            Set(health, "animator", animator);
            Set(health, "player", phoenix.enums.Player.Player1);
            Set(health, "healthThreshold", 10);
            Set(health, "belowThresholdTrigger", "Weakened");
            Set(health, "aboveThresholdTrigger", "Recovered");
            var onShake = totem.AddComponent<TriggerAnimOnCameraShake>();
            Set(onShake, "animator", animator);
            Set(onShake, "animTrigger", "Shake");
            Set(onShake, "strengthParameter", "ShakeStrength");
            totem.SetActive(true);
            EngineLoop.Frame();
            EngineLoop.Frame();
            // The starting health of 12 is above the threshold, so neither health trigger has
            // fired.
            Assert.False(animator.GetBool("Weakened") || animator.GetBool("Recovered"));

            var player = CurrentMatch.Find().AnimationEntities.All[new EntityID(2)];
            // Health goes from 12 to 10; reaching the threshold counts as falling to it, so
            // Weakened fires.
            player.ModifyAttribute(new ReadOnlyAttribute<int?>(PhoenixAttributes.Health.Key, 10, 10, null));
            EngineLoop.Frame();
            Assert.True(animator.GetBool("Weakened"));
            Assert.False(animator.GetBool("Recovered"));
            // Health goes from 10 to 14, back over the threshold, so Recovered fires.
            player.ModifyAttribute(new ReadOnlyAttribute<int?>(PhoenixAttributes.Health.Key, 14, 14, null));
            EngineLoop.Frame();
            Assert.True(animator.GetBool("Recovered"));

            shake.PerformGenericShake(3);
            // Checked without a frame, so the trigger and its strength reach the animator during
            // PerformGenericShake itself.
            Assert.True(animator.GetBool("Shake"));
            Assert.Equal(3, animator.GetInteger("ShakeStrength"));
        }
    }
}
