/*
 * Keeps handlers by the message type they were registered for, and Dispatch calls every handler
 * whose type the message is. Each handler is stored with a wrapper that takes an object, keyed by
 * the original delegate so Remove can find it. A delegate added twice for one type is kept once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace solnerex.core.session
{
    /// The listeners of a message bus, by message type: a message reaches those of its base classes (the most general first),
    /// then those of its class and of its interfaces.
    sealed class MessageListeners
    {
        readonly Dictionary<Type, List<KeyValuePair<Delegate, Action<object>>>> byType = new Dictionary<Type, List<KeyValuePair<Delegate, Action<object>>>>();

        public void Add<T>(Action<T> handler) { add(typeof(T), handler, m => handler((T)m)); }

        /// <summary>
        /// A handler with no argument is still registered under T, and is called without the
        /// message.
        /// </summary>
        public void Add<T>(Action handler) { add(typeof(T), handler, m => handler()); }

        public void Remove<T>(Delegate handler)
        {
            List<KeyValuePair<Delegate, Action<object>>> list;
            // Delegates are compared with Equals, so an equal delegate (same target and method)
            // removes the registered one.
            if (handler != null && byType.TryGetValue(typeof(T), out list)) list.RemoveAll(l => l.Key.Equals(handler));
        }

        public void Dispatch(object message)
        {
            var types = new List<Type>();
            // Inserting at 0 orders the class chain from object down to the message's own class.
            // For example, for B : A the order is object, A, B, then B's interfaces.
            for (var type = message.GetType(); type != null; type = type.BaseType) types.Insert(0, type);
            types.AddRange(message.GetType().GetInterfaces());
            // Each list is copied before any call, so handlers may add or remove listeners
            // mid-dispatch. A handler removed during dispatch still runs this time, and one added
            // then waits for the next message.
            foreach (var calls in types.Where(byType.ContainsKey).Select(t => byType[t].ToArray()).ToArray())
            {
                foreach (var call in calls)
                {
                    try
                    {
                        call.Value(message);
                    }
                    catch (Exception e)
                    {
                        // A failing handler is logged and the remaining handlers still run.
                        Debug.LogException(e);
                    }
                }
            }
        }

        void add(Type type, Delegate handler, Action<object> call)
        {
            if (handler == null) throw new ArgumentNullException("handler");
            List<KeyValuePair<Delegate, Action<object>>> list;
            if (!byType.TryGetValue(type, out list)) byType.Add(type, list = new List<KeyValuePair<Delegate, Action<object>>>());
            if (!list.Any(l => l.Key.Equals(handler))) list.Add(new KeyValuePair<Delegate, Action<object>>(handler, call));
        }
    }
}
