/*
 * Tests scene changes through Unity's SceneManager. SceneTransition claims the TransitionMutex and
 * locks the CompositeInputModule's input, loads the scene PhxScenesUtil names, then releases both.
 * A transition started while another runs does not change the scene. Each change posts a
 * sceneChange analytics event to the test platform. SetActiveByScene shows objects only in the
 * scenes it lists, and endorsers can deny an animator transition.
 */
using System.Collections;
using System.Linq;
using GameServer;
using phoenix;
using phoenix.platform;
using phoenix.preferences;
using phoenix.scenes;
using phoenix.UI.globalNav;
using solnerex.core.commands;
using solnerex.core.input.compositeModule;
using solnerex.core.platform.util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using phoenix.analytics;
using phoenix.data.UI;

namespace Phoenix.Tests.UI
{
    /// Changing scene: SceneTransition under its mutex with the input locked, the scene loaded through the SceneManager,
    /// the scene names of PhxScenesUtil, and a transition the scene's endorsers can deny.
    public class SceneChangeTests : UiTest
    {
        /// <summary>
        /// Each test starts its own platform, and the analytics preference points at its collector
        /// path, so scene change events can be read back.
        /// </summary>
        readonly Platform platform = StartPlatform();
        readonly TransitionMutex mutex;
        readonly CompositeInputModule input;

        public SceneChangeTests()
        {
            Prefs.Reset();
            Prefs.Instance.AnalyticsURL.Get().Change(platform.Url + "/collector/v1/");
            mutex = Create<TransitionMutex>();
            // The mutex and event system are kept across loads; objects that are not kept, such as
            // the landing button below, are destroyed.
            Object.DontDestroyOnLoad(mutex.gameObject);
            var eventSystem = Create<EventSystem>();
            input = eventSystem.gameObject.AddComponent<CompositeInputModule>();
            eventSystem.gameObject.AddComponent<PerformanceMetrics>();
            Object.DontDestroyOnLoad(eventSystem.gameObject);
            // Every test starts from Landing, which the analytics event then reports as the scene
            // left.
            SceneManager.LoadScene("Landing");
            EngineLoop.Frame();
        }

        public override void Dispose()
        {
            Prefs.Reset();
            // Waits for the platform to stop before the base cleanup.
            platform.Stop().Wait();
            base.Dispose();
        }

        [Fact]
        public void ATransitionLoadsTheSceneWithTheInputLockedAndKeepsWhatIsKept()
        {
            var landingButton = new GameObject("landing button");
            var transition = new SceneTransition(PhxScenes.Login);
            var second = new SceneTransition(PhxScenes.Store);
            CommandUtil.Execute(transition);
            // Execute claims the mutex and locks input at once, before the load finishes.
            Assert.Equal(PhxScenes.Login, mutex.TransitioningTo);
            Assert.True(input.IsInputProcessingLocked);
            // The second transition is run while the first holds the mutex; the active scene ends
            // as Login, so the second did not take effect.
            Run(second);
            Assert.True(EngineLoop.RunUntil(() => transition.Completed));

            Assert.Equal("Login", SceneManager.GetActiveScene().name);
            Assert.Equal(PhxScenes.Login, PhxScenesUtil.GetCurrentPhxScene());
            // A destroyed Unity object compares as false: the button made in Landing is gone,
            // while the kept mutex and input module remain.
            Assert.False(landingButton);
            Assert.True(mutex);
            Assert.True(input);
            Assert.False(input.IsInputProcessingLocked);
            Assert.False(mutex.Transitioning);

            // Exactly one sceneChange event is posted, from Landing to Login.
            Assert.True(EngineLoop.RunUntil(() => platform.Analytics.Count > 0));
            var (endPoint, data) = platform.Analytics.Single();
            Assert.Equal("sceneChange", endPoint);
            Assert.Equal("Landing", (string)data["from_scene"]);
            Assert.Equal("Login", (string)data["to_scene"]);
        }

        [Fact]
        public void SceneNamesTakeThePhoneVariantOnPhonesAndTheDemoLanding()
        {
            PlatformUtil.ProjectPlatform = new PhoenixPlatformUtil();
            Assert.Equal("DeckBuilder", PhxScenesUtil.GetSceneNameForPhxScene(PhxScenes.DeckBuilder));
            Assert.Equal("Login", PhxScenesUtil.GetSceneNameForPhxScene(PhxScenes.Login));

            // The platform util is created again after the resolution change. With this small
            // screen, DeckBuilder, Playmat and Profile take _phone names and Login does not.
            // Lookup by name maps _phone names back, and unknown names map to NONE.
            Screen.SetResolution(480, 270, false);
            PlatformUtil.ProjectPlatform = new PhoenixPlatformUtil();
            Assert.Equal("DeckBuilder_phone", PhxScenesUtil.GetSceneNameForPhxScene(PhxScenes.DeckBuilder));
            Assert.Equal("Playmat_phone", PhxScenesUtil.GetSceneNameForPhxScene(PhxScenes.Playmat));
            Assert.Equal("Login", PhxScenesUtil.GetSceneNameForPhxScene(PhxScenes.Login));
            Assert.Equal(PhxScenes.Playmat, PhxScenesUtil.GetPhxSceneBySceneName("Playmat_phone"));
            Assert.Equal(PhxScenes.NONE, PhxScenesUtil.GetPhxSceneBySceneName("Nowhere"));

            var toProfile = new SceneTransition(PhxScenes.Profile);
            CommandUtil.Execute(toProfile);
            Assert.True(EngineLoop.RunUntil(() => toProfile.Completed));
            Assert.Equal("Profile_phone", SceneManager.GetActiveScene().name);
            Assert.Equal(PhxScenes.Profile, PhxScenesUtil.GetCurrentPhxScene());

            // Demo mode maps Landing to DemoLanding both ways; the finally block clears demo mode
            // and the platform util even if an assertion fails.
            phoenix.demoMode.DemoMode.Activated = true;
            try
            {
                Assert.Equal("DemoLanding", PhxScenesUtil.GetSceneNameForPhxScene(PhxScenes.Landing));
                Assert.Equal(PhxScenes.DemoLanding, PhxScenesUtil.GetPhxSceneBySceneName("Landing"));
            }
            finally
            {
                phoenix.demoMode.DemoMode.Activated = false;
                PlatformUtil.ProjectPlatform = null;
            }
        }

        [Fact]
        public void ObjectsAreShownOnlyInTheScenesNamed()
        {
            // Kept across loads, it shows its objects only in the listed scenes: hidden in Landing
            // at the start, shown in Login, then hidden again back in Landing.
            var nav = Create<SetActiveByScene>();
            Object.DontDestroyOnLoad(nav.gameObject);
            var loginOnly = new GameObject("login only");
            loginOnly.transform.SetParent(nav.transform, false);
            Set(nav, "sceneNames", new[] { "Login" });
            Set(nav, "objects", new[] { loginOnly });
            EngineLoop.Frame();
            Assert.False(loginOnly.activeSelf);

            var toLogin = new SceneTransition(PhxScenes.Login);
            CommandUtil.Execute(toLogin);
            Assert.True(EngineLoop.RunUntil(() => toLogin.Completed));
            Assert.True(loginOnly.activeSelf);

            var toLanding = new SceneTransition(PhxScenes.Landing);
            CommandUtil.Execute(toLanding);
            Assert.True(EngineLoop.RunUntil(() => toLanding.Completed));
            Assert.False(loginOnly.activeSelf);
        }

        /// <summary>
        /// Denies every request it handles while Deny is set, without waiting.
        /// </summary>
        public class DenyingHandler : SceneChangeHandler
        {
            public bool Deny;

            protected override IEnumerator handle(SceneChangeRequest request)
            {
                if (Deny) request.Deny();
                yield break;
            }
        }

        [Fact]
        public void ATransitionRequestPlaysOnlyWhenNoEndorserDeniesIt()
        {
            Create<SceneChangeEndorser>();
            var handler = Create<DenyingHandler>();
            handler.Deny = true;
            // The requester sits on an Animator's object, and the requested transition is read
            // back as an animator bool.
            var requester = Create<Animator>().gameObject.AddComponent<TransitionRequester>();
            EngineLoop.Frame();

            // With the handler denying, the request leaves the bool unset; once Deny is cleared,
            // the same request sets it.
            requester.RequestTransition("ToStore");
            Frames(3);
            Assert.False(requester.GetComponent<Animator>().GetBool("ToStore"));

            handler.Deny = false;
            requester.RequestTransition("ToStore");
            Frames(3);
            Assert.True(requester.GetComponent<Animator>().GetBool("ToStore"));
        }
    }
}
