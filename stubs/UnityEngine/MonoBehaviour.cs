// Stand-in for UnityEngine.MonoBehaviour: a behaviour whose messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) the engine loop sends, and which runs coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool awoken, started;

        /// <summary>
        /// This stub starts the coroutine even on an inactive GameObject; Unity logs an error
        /// instead.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            if (coroutine.done) coroutines.Remove(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopCoroutine(IEnumerator routine) { coroutines.RemoveAll(c => c.Runs(routine) && (c.done = true)); }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
