// Stand-in for the engine's player loop: sends each behaviour its messages and steps the coroutines, one frame at a time.
// The player program and the tests call Frame(); Reset() starts a fresh, empty world.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Each frame moves game time on by this fixed step, whereas the engine's deltaTime follows
        /// the real time a frame took.
        /// </summary>
        public const float FrameSeconds = 1f / 30f;
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        /// Destroys every object, and points the player's data folder at dataPath (a fresh temporary folder when null).
        public static void Reset(string dataPath = null)
        {
            foreach (var go in GameObject.all.ToArray()) go.destroyNow();
            destroyQueue.Clear();
            QuitRequested = false;
            Time.reset();
            Screen.reset();
            Input.reset();
            SceneManagement.SceneManager.reset();
            Application.reset(dataPath);
            PlayerPrefs.reload();
        }

        /// <summary>
        /// Only Start, Update, LateUpdate and coroutine steps run here; the engine's loop also
        /// sends FixedUpdate and the rendering messages, which nothing in this stub ever calls.
        /// </summary>
        public static void Frame()
        {
            Time.advance(FrameSeconds);
            foreach (var b in behaviours().Where(b => !b.started && b.isActiveAndEnabled).ToArray())
            {
                b.started = true;
                var routine = call(b, "Start");
                if (routine is System.Collections.IEnumerator e) b.StartCoroutine(e);
            }
            foreach (var b in behaviours()) if (b.isActiveAndEnabled && b.started) call(b, "Update");
            foreach (var b in behaviours())
            {
                if (!b.gameObject.activeInHierarchy) continue;
                foreach (var c in b.coroutines.ToArray())
                {
                    c.Step();
                    if (c.done) b.coroutines.Remove(c);
                }
            }
            foreach (var b in behaviours()) if (b.isActiveAndEnabled && b.started) call(b, "LateUpdate");
            var queued = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in queued) o.destroyNow();
            SceneManagement.SceneManager.loadPending();
            Time.frameCount++;
        }

        /// Runs frames until the condition holds or the (real) time runs out; returns whether it holds.
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10f)
        {
            var deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline) return false;
                Frame();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        static IEnumerable<MonoBehaviour> behaviours()
        {
            return GameObject.all.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray()).Where(b => b);
        }

        internal static void QueueDestroy(Object obj) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour b && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                call(b, "Awake");
                if (b.enabled && b) call(b, "OnEnable");
            }
        }

        internal static void ComponentDestroyed(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b)) return;
            if (b.isActiveAndEnabled && b.awoken) call(b, "OnDisable");
            b.StopAllCoroutines();
            if (b.awoken) call(b, "OnDestroy");
        }

        internal static void SendEnabled(Behaviour behaviour, bool enabled)
        {
            if (!(behaviour is MonoBehaviour b)) return;
            if (enabled && !b.awoken)
            {
                b.awoken = true;
                call(b, "Awake");
            }
            call(b, enabled ? "OnEnable" : "OnDisable");
        }

        internal static void SendActivation(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || !b) continue;
                if (active)
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        call(b, "Awake");
                    }
                    if (b.enabled) call(b, "OnEnable");
                }
                else
                {
                    if (b.enabled && b.awoken) call(b, "OnDisable");
                    b.StopAllCoroutines();
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) SendActivation(child.gameObject, active);
            }
        }

        static object call(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
