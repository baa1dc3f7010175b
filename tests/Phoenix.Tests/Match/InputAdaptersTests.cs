/*
 * Simulates engine frames and input to check two input components. The first test presses the
 * mouse over a card that has bounds and a spawn-on-click component, and expects exactly one copy
 * of the prefab at the card's position rather than the pointer's. It also expects no second copy
 * on release. The second test builds one event system with two composite input modules and an
 * input detector. It checks that the gamepad module and the detector's gamepad input follow the
 * stored gamepad preference, while the mouse module stays enabled.
 */
using System.Linq;
using System.Reflection;
using phoenix.input;
using phoenix.preferences;
using solnerex.core.input;
using solnerex.core.input.compositeModule;
using solnerex.core.input.compositeModule.inputDetection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Phoenix.Tests.Match
{
    public class InputAdaptersTests : TestEngine
    {
        [Fact]
        public void APressOnACardSpawnsTheClickEffectWhereItWentDown()
        {
            Create<InputManager>();
            var spark = new GameObject("Spark");
            var card = new GameObject("card");
            card.transform.position = new Vector3(200, 300, 0);
            card.transform.localScale = new Vector3(100, 140, 1);
            card.AddComponent<MonoBounds>();
            var effect = card.AddComponent<InstantiatePrefabOnClick>();
            // The prefab and the press-or-release choice are private fields, so reflection sets
            // them; onDown set to true asks for the spawn on the press, which the release check
            // below relies on.
            typeof(InstantiatePrefabOnClick).GetField("prefab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(effect, spark);
            typeof(InstantiatePrefabOnClick).GetField("onDown", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(effect, true);
            // This frame runs before any input is set, so the press below is the first one the
            // components can see.
            EngineLoop.Frame();

            Input.mousePresent = true;
            Input.mousePosition = new Vector3(210, 310, 0);
            Input.SetMouseButton(true);
            EngineLoop.Frame();
            var spawned = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Spark(Clone)").ToList();
            Assert.Single(spawned);
            // The clone sits at the card's position (200, 300), not at the pointer's (210, 310).
            Assert.Equal(new Vector3(200, 300, 0), spawned[0].position);

            // Holding for a frame and then releasing must still leave exactly one clone.
            EngineLoop.Frame();
            Input.SetMouseButton(false);
            EngineLoop.Frame();
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Spark(Clone)");
        }

        [Fact]
        public void TheGamepadModuleAndItsInputFollowTheGamepadOption()
        {
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            var mouse = eventSystem.AddComponent<CompositeInputModule>();
            var gamepad = eventSystem.AddComponent<CompositeInputModule>();
            typeof(CompositeInputModule).GetField("typeIdentifier", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mouse, "Mouse");
            typeof(CompositeInputModule).GetField("typeIdentifier", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gamepad, "Gamepad");
            var detector = eventSystem.AddComponent<InputDetector>();
            // The preference is turned off before EnableGamepadFromPrefs is added, so the two
            // frames that follow are expected to leave gamepad input disabled.
            Prefs.Instance.EnableGamepadSupport.Set(false);
            eventSystem.AddComponent<EnableGamepadFromPrefs>();
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.False(gamepad.enabled);
            Assert.False(detector.GamepadInputEnabled);

            Prefs.Instance.EnableGamepadSupport.Set(true);
            EngineLoop.Frame();
            Assert.True(gamepad.enabled);
            Assert.True(detector.GamepadInputEnabled);
            // Turning the preference on enables both the module and the detector's gamepad input
            // within one frame, and the mouse module is left enabled throughout.
            Assert.True(mouse.enabled);
        }
    }
}
