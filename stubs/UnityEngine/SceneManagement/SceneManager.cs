// Stand-in for UnityEngine.SceneManagement.SceneManager: loading a scene takes effect at the end of the frame. Scenes load
// empty (the engine's scene files are not written): a Single load destroys every object not kept with DontDestroyOnLoad,
// then sceneLoaded is sent, where a player may build the scene's objects.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<string> loaded = new List<string>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation operation)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static string active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(active ?? ""); }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            pending.Add((sceneName, mode, null));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            bool done = false;
            var operation = new AsyncOperation(() => done);
            pending.Add((sceneName, mode, operation));
            operation.completion = () => done = true;
            return operation;
        }

        /// Called by the engine loop at the end of each frame.
        internal static void loadPending()
        {
            foreach (var load in pending.ToArray())
            {
                // A held load is skipped while later loads go ahead, unlike Unity, where a load
                // waiting on allowSceneActivation holds back the loads queued after it.
                if (load.operation != null && !load.operation.allowSceneActivation) continue;
                pending.Remove(load);
                if (load.mode == LoadSceneMode.Single)
                {
                    foreach (var go in GameObject.all.ToArray())
                    {
                        if (go.transform.parent == null && !go.keptOnLoad) go.destroyNow();
                    }
                    loaded.Clear();
                    active = load.name;
                }
                loaded.Add(load.name);
                sceneLoaded?.Invoke(new Scene(load.name), load.mode);
                load.operation?.completion();
            }
        }

        internal static void reset()
        {
            pending.Clear();
            loaded.Clear();
            active = null;
            sceneLoaded = null;
        }
    }
}
