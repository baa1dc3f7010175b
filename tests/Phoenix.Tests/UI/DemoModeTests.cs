/*
 * Checks demo mode. The activation button only shows when the demo preference allows it.
 * Activating moves to the DemoLanding scene. ResetDemo reloads that scene only while demo mode is
 * on. The constructor and Dispose clear the static DemoMode flag and the preferences so no state
 * carries over.
 */
using phoenix;
using phoenix.demoMode;
using phoenix.preferences;
using phoenix.UI.demoMode;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// Demo (kiosk) mode: a button turns it on where the config allows it, the landing becomes the demo landing, and a
    /// reset goes back to it.
    public class DemoModeTests : UiTest
    {
        public DemoModeTests()
        {
            Prefs.Reset();
            DemoMode.Activated = false;
            // Kept across scene loads, so the test can wait on its Transitioning flag after the
            // scene has changed.
            Object.DontDestroyOnLoad(Create<TransitionMutex>().gameObject);
            SceneManager.LoadScene("Landing");
            EngineLoop.Frame();
        }

        public override void Dispose()
        {
            DemoMode.Activated = false;
            Prefs.Reset();
            base.Dispose();
        }

        [Fact]
        public void TheDemoButtonTurnsDemoModeOnAndAResetReturnsToTheDemoLanding()
        {
            var hidden = Create<ActivateDemoModeButton>();
            EngineLoop.Frame();
            // With the preference at its default, the button hides itself.
            Assert.False(hidden.gameObject.activeSelf);

            Prefs.Instance.DemoModeAvailable.Get().Change(true);
            var button = Create<ActivateDemoModeButton>();
            EngineLoop.Frame();
            Assert.True(button.gameObject.activeSelf);

            button.ActivateDemoModeAndReturnToLanding();
            Assert.True(DemoMode.Activated);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "DemoLanding"));
            Assert.Equal(PhxScenes.DemoLanding, PhxScenesUtil.GetCurrentPhxScene());
            // Waits for the transition to finish before the reset starts another one.
            Assert.True(EngineLoop.RunUntil(() => !Object.FindObjectOfType<TransitionMutex>().Transitioning));

            var reset = Create<ResetDemoMode>();
            var played = new GameObject("played demo");
            reset.ResetDemo();
            // A destroyed object compares as false, so this waits for the reload to remove "played
            // demo".
            Assert.True(EngineLoop.RunUntil(() => !played));
            Assert.Equal("DemoLanding", SceneManager.GetActiveScene().name);

            DemoMode.Activated = false;
            reset = Create<ResetDemoMode>();
            var landing = new GameObject("landing");
            reset.ResetDemo();
            Frames(5);
            // With demo mode off, the reset leaves the scene alone, so "landing" still exists
            // after five frames.
            Assert.True(landing);
        }
    }
}
