using System.Reflection;
using phoenix.input;
using phoenix.preferences;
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
        public void TheGamepadModuleAndItsInputFollowTheGamepadOption()
        {
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            var mouse = eventSystem.AddComponent<CompositeInputModule>();
            var gamepad = eventSystem.AddComponent<CompositeInputModule>();
            typeof(CompositeInputModule).GetField("typeIdentifier", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mouse, "Mouse");
            typeof(CompositeInputModule).GetField("typeIdentifier", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gamepad, "Gamepad");
            var detector = eventSystem.AddComponent<InputDetector>();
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
            Assert.True(mouse.enabled);
        }
    }
}
