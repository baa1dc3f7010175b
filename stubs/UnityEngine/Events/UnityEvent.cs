// Stand-in for UnityEngine.Events.UnityEvent: listeners added at run time, called in order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> listeners = new List<Delegate>();

        protected void add(Delegate call) { if (call != null) listeners.Add(call); }
        protected void remove(Delegate call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        /// <summary>
        /// Always 0 in this stub, since listeners set up in the Inspector are not kept; the engine
        /// counts them.
        /// </summary>
        public int GetPersistentEventCount() { return 0; }

        /// The copy an instantiated object gets: the engine does not copy listeners added at run time.
        internal UnityEventBase cloneForInstance() { return (UnityEventBase)Activator.CreateInstance(GetType(), true); }

        protected void invoke(Action<Delegate> call)
        {
            foreach (var listener in listeners.ToArray()) call(listener);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { add(call); }
        public void RemoveListener(UnityAction call) { remove(call); }
        public void Invoke() { invoke(d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { add(call); }
        public void RemoveListener(UnityAction<T0> call) { remove(call); }
        public void Invoke(T0 arg0) { invoke(d => ((UnityAction<T0>)d)(arg0)); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { invoke(d => ((UnityAction<T0, T1>)d)(arg0, arg1)); }
    }
}
