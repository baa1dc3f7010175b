/*
 * An Animator bool on an object kept across scene loads records the enable and disable calls that
 * two components on a screen object receive. A scene load then destroys the screen while the
 * animator survives.
 */
using System.Reflection;
using phoenix.animation;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Foundation
{
    /// The engine's life cycle as the game's components rely on it: a scene object gets its serialized fields before
    /// Awake/OnEnable; SetActive sends OnDisable/OnEnable; a scene load destroys what was not kept with DontDestroyOnLoad.
    public class EngineLifeCycleTests : TestEngine
    {
        /// <summary>
        /// Fills a field by reflection, private or public, the way the inspector fills a serialized
        /// field.
        /// </summary>
        static void serialize(object component, string field, object value)
        {
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
        }

        [Fact]
        public void ObjectsFollowActivationAndOnlyKeptObjectsSurviveASceneLoad()
        {
            var kept = new GameObject("audio");
            var animator = kept.AddComponent<Animator>();
            Object.DontDestroyOnLoad(kept);

            var screen = new GameObject("screen");
            // The screen starts inactive, so both components hold their references before any
            // enable call reaches them.
            screen.SetActive(false);
            var onEnable = screen.AddComponent<SetAnimatorBoolOnEnable>();
            serialize(onEnable, "animator", animator);
            serialize(onEnable, "ParameterName", "Open");
            serialize(onEnable, "ValueToSet", true);
            var onDisable = screen.AddComponent<SetAnimatorBoolOnDisable>();
            serialize(onDisable, "animator", animator);
            serialize(onDisable, "ParameterName", "Open");
            Assert.False(animator.GetBool("Open"));

            screen.SetActive(true);
            Assert.True(animator.GetBool("Open"));
            screen.SetActive(false);
            Assert.False(animator.GetBool("Open"));
            // The screen is left active, so the bool checked after the load can be cleared only by
            // the destroy's disable call.
            screen.SetActive(true);

            SceneManager.LoadScene("Main");
            Assert.True(screen != null, "a scene loads at the end of the frame");
            EngineLoop.Frame();

            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.True(screen == null);
            // The destroyed screen's disable handler ran during the load and cleared the bool on
            // the kept animator.
            Assert.False(animator.GetBool("Open"));
            Assert.True(kept != null && animator.isActiveAndEnabled);
        }
    }
}
