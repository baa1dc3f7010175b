/*
 * Converts between Unity scene names and PhxScenes values in both directions. When reading a name,
 * everything from the first underscore is dropped, so a suffixed scene maps back to its base enum
 * value. When writing a name, "_phone" is added for a fixed set of scenes when
 * ProjectPlatform.CurrentPlatform equals 3. Demo mode swaps Landing and DemoLanding both ways, and
 * the static ForceDesktopPlaymatOnPhone flag can send the suffixed Playmat name back to plain
 * "Playmat".
 */
using phoenix.demoMode;
using static solnerex.core.platform.util.PlatformUtil;
using solnerex.core.account;
using UnityEngine.SceneManagement;

namespace phoenix
{
    public static class PhxScenesUtil
    {
        /// <summary>
        /// Has an effect only when an initialized AccountProvider can be found; otherwise
        /// "Playmat_phone" is kept.
        /// </summary>
        public static bool ForceDesktopPlaymatOnPhone = false;

        public static PhxScenes GetCurrentPhxScene()
        {
            string activeSceneName = SceneManager.GetActiveScene().name;
            PhxScenes sceneAsPhxScene = GetPhxSceneBySceneName(activeSceneName);
            return sceneAsPhxScene;
        }

        public static PhxScenes GetPhxSceneBySceneName(string sceneName)
        {
            string sceneNameWithoutPlatform;
            // Example: "Playmat_phone" gives index 7 and the base name "Playmat". A name with no
            // '_' is used whole.
            int platformIndex = sceneName.IndexOf('_');
            if (platformIndex != -1)
            {
                sceneNameWithoutPlatform = sceneName.Substring(0, platformIndex);
            }
            else
            {
                sceneNameWithoutPlatform = sceneName;
            }
            PhxScenes sceneAsPhxScene = EnumUtil.ParseOrDefault<PhxScenes>(sceneNameWithoutPlatform);

            // Demo mode reports the landing scene as DemoLanding, which mirrors the name swap in
            // GetSceneNameForPhxScene.
            if (DemoMode.Activated && sceneAsPhxScene == PhxScenes.Landing)
            {
                sceneAsPhxScene = PhxScenes.DemoLanding;
            }

            return sceneAsPhxScene;
        }

        public static string GetSceneNameForPhxScene(this PhxScenes scene)
        {
            string sceneName = scene.ToString();
            if (scene == PhxScenes.Landing && DemoMode.Activated)
            {
                sceneName = "DemoLanding";
            }            
            switch (scene)
            {
                case PhxScenes.PackOpening:
                case PhxScenes.Playmat:
                case PhxScenes.Profile:
                case PhxScenes.DeckBuilder:
                case PhxScenes.Draft:
                case PhxScenes.Leaderboards:
                case PhxScenes.AchievementList:
                    // Only the listed scenes get the suffix. For example, Draft becomes
                    // "Draft_phone", while Landing keeps its plain name.
                    if (ProjectPlatform.CurrentPlatform == 3u)
                    {
                        sceneName += "_phone";
                    }
                    break;

            }

            AccountProvider accountProvider;
            // Removes the suffix for Playmat only when all three conditions hold.
            if (sceneName == "Playmat_phone" && solnerex.core.Finder.TryFind(out accountProvider) && accountProvider.Initialized &&
                ForceDesktopPlaymatOnPhone)
            {
                sceneName = "Playmat";
            }

            return sceneName;
        }
    }
}
