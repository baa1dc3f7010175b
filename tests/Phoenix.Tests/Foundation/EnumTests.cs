/*
 * Checks ToggleObjectsFromGameModeChange, whose per-mode object arrays are filled by reflection,
 * and TransitionMutex, whose Transitioning flag follows the scene it is set to.
 */
using System.Reflection;
using phoenix.enums;
using phoenix.events;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Foundation
{
    /// The rules of first-commit classes that rest on the game's enums.
    public class EnumTests : TestEngine
    {
        /// <summary>
        /// Puts a one-element array into the named private field and returns it, so the test can
        /// read that object's active state.
        /// </summary>
        static GameObject[] serialize(Component component, string field, string name)
        {
            var objects = new[] { new GameObject(name) };
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, objects);
            return objects;
        }

        [Fact]
        public void GameModeChangeShowsOnlyTheObjectsOfTheNewMode()
        {
            var toggle = Create<ToggleObjectsFromGameModeChange>();
            var ranked = serialize(toggle, "rankedObjectsToSet", "ranked")[0];
            var gauntlet = serialize(toggle, "gauntletObjectsToSet", "gauntlet")[0];
            var challenge = serialize(toggle, "friendChallengeObjectsToSet", "challenge")[0];
            var campaign = serialize(toggle, "campaignObjectsToSet", "campaign")[0];
            var casual = serialize(toggle, "casualObjectsToSet", "casual")[0];

            // Each change activates the objects of the named mode and deactivates the objects of
            // the other four listed modes.
            toggle.Event_HandleGameModeChanged(GameModes.Ranked);
            Assert.Equal(new[] { true, false, false, false, false },
                new[] { ranked.activeSelf, gauntlet.activeSelf, challenge.activeSelf, campaign.activeSelf, casual.activeSelf });

            toggle.Event_HandleGameModeChanged(GameModes.Challenge);
            Assert.Equal(new[] { false, false, true, false, false },
                new[] { ranked.activeSelf, gauntlet.activeSelf, challenge.activeSelf, campaign.activeSelf, casual.activeSelf });

            // Draft has none of the five arrays, so every object ends inactive.
            toggle.Event_HandleGameModeChanged(GameModes.Draft);
            Assert.Equal(new[] { false, false, false, false, false },
                new[] { ranked.activeSelf, gauntlet.activeSelf, challenge.activeSelf, campaign.activeSelf, casual.activeSelf });
        }

        [Fact]
        public void TransitionMutexIsFreeUntilASceneIsNamed()
        {
            // A fresh mutex is free; naming a scene such as Playmat makes it busy, and NONE frees
            // it again.
            var mutex = Create<TransitionMutex>();
            Assert.False(mutex.Transitioning);

            mutex.TransitioningTo = phoenix.PhxScenes.Playmat;
            Assert.True(mutex.Transitioning);

            mutex.TransitioningTo = phoenix.PhxScenes.NONE;
            Assert.False(mutex.Transitioning);
        }
    }
}
