/*
 * Gives each Transform its own list of (event type, handler) pairs, kept in a ConditionalWeakTable
 * so a list lives only as long as its transform object. DispatchEvent walks from the given
 * transform up through every parent to the root. It calls each listener whose type the event is an
 * instance of, and nothing stops the walk partway. A handler may take the event or nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace solnerex.core.events
{
    // Listeners kept per transform; DispatchEvent hands an event to the transform's listeners, then its parents'.
    public static class TransformEvents
    {
        private static readonly ConditionalWeakTable<Transform, List<KeyValuePair<Type, Delegate>>> listeners =
            new ConditionalWeakTable<Transform, List<KeyValuePair<Type, Delegate>>>();

        public static void AddListener<T>(this Transform transform, Action<T> handler) where T : BubbleEvent
        {
            // Nothing prevents duplicates: adding the same handler twice makes it run twice per
            // dispatch.
            listeners.GetOrCreateValue(transform).Add(new KeyValuePair<Type, Delegate>(typeof(T), handler));
        }

        /// A listener that needs only to know the event happened.
        public static void AddListener<T>(this Transform transform, Action handler) where T : BubbleEvent
        {
            listeners.GetOrCreateValue(transform).Add(new KeyValuePair<Type, Delegate>(typeof(T), handler));
        }

        public static void RemoveListener<T>(this Transform transform, Action<T> handler) where T : BubbleEvent
        {
            remove(transform, typeof(T), handler);
        }

        public static void RemoveListener<T>(this Transform transform, Action handler) where T : BubbleEvent
        {
            remove(transform, typeof(T), handler);
        }

        private static void remove(Transform transform, Type type, Delegate handler)
        {
            List<KeyValuePair<Type, Delegate>> list;
            if (listeners.TryGetValue(transform, out list))
            {
                // Removal matches on type and delegate equality, so a handler made from the same
                // method and target is found. Only the first matching entry is removed.
                list.Remove(new KeyValuePair<Type, Delegate>(type, handler));
            }
        }

        public static void DispatchEvent(this Transform transform, BubbleEvent evt)
        {
            for (var current = transform; current != null; current = current.parent)
            {
                List<KeyValuePair<Type, Delegate>> list;
                if (!listeners.TryGetValue(current, out list))
                {
                    continue;
                }
                // Iterating over a copy lets handlers add or remove listeners during dispatch
                // without breaking the loop.
                foreach (var listener in list.ToArray())
                {
                    // A listener registered for a base event type also receives derived events.
                    if (listener.Key.IsInstanceOfType(evt))
                    {
                        var withoutEvent = listener.Value as Action;
                        if (withoutEvent != null) withoutEvent();
                        else listener.Value.DynamicInvoke(evt);
                    }
                }
            }
        }
    }
}
