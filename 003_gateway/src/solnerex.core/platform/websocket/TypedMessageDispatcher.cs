/*
 * Queues inbound typed messages from any caller under a lock and delivers them later, on the
 * coroutine running DispatchMessages, to the handlers registered for each message's exact runtime
 * type. AddHandler creates a per-type HandlerCollection on first use, and RemoveHandler takes a
 * single handler out of it. DispatchMessages drains the queue one message at a time and holds the
 * lock only for the dequeue, so handlers run outside it. Lookup uses GetType, so a handler
 * registered for a base type is not called for a derived message. Dispose nulls the queue, which
 * ends the coroutine and makes later QueueMessage calls throw ObjectDisposedException.
 */
namespace solnerex.core.platform.websocket
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;
    using UnityEngine;

    /// <summary>
    ///  Dispatched messages are queued in the order they are received, and only processed by the
    ///  DispatchMessages coroutine rather than as they are received from the server.
    /// </summary>
    public class TypedMessageDispatcher : IMessageDispatcher, IDisposable
    {
        /// <summary>
        /// Keyed by exact message type; Dispose sets it to null.
        /// </summary>
        private Dictionary<Type, IHandlerCollection> messageHandlers;
        /// <summary>
        /// FIFO of messages awaiting dispatch; null after Dispose, which is the signal both loops
        /// in DispatchMessages and QueueMessage check.
        /// </summary>
        private Queue<TypedMessage> messageQueue;

        /// <summary>
        /// Static, so one lock is shared by every dispatcher instance.
        /// </summary>
        private static readonly object lockObject = new object();

        public TypedMessageDispatcher()
        {
            messageHandlers = new Dictionary<Type, IHandlerCollection>();
            messageQueue = new Queue<TypedMessage>();
        }

        public void AddHandler<T>(TypedHandler<T> handler) where T : TypedMessage
        {
            Type type = typeof(T);
            IHandlerCollection handlerCollection;
            // The first handler for a type creates that type's collection.
            if (!messageHandlers.TryGetValue(type, out handlerCollection))
            {
                // The entry for typeof(T) is only ever created as HandlerCollection<T>, which is
                // why the casts in AddHandler and RemoveHandler hold.
                handlerCollection = new HandlerCollection<T>();
                messageHandlers.Add(type, handlerCollection);
            }
            ((HandlerCollection<T>)handlerCollection).Add(handler);
        }

        public void RemoveHandler<T>(TypedHandler<T> handler) where T : TypedMessage
        {
            Type type = typeof(T);
            IHandlerCollection handlerCollection;
            // Removing a handler for a type never registered does nothing, and an emptied
            // collection stays in the map.
            if (messageHandlers.TryGetValue(type, out handlerCollection))
            {
                ((HandlerCollection<T>)handlerCollection).Remove(handler);
            }
        }

        /// <summary>
        ///  Queue a message for dispatch to all handlers associated with its type.
        /// </summary>
        void IMessageDispatcher.QueueMessage(TypedMessage msg)
        {
            // Guards the queue against concurrent producers and against the dequeue in
            // DispatchMessages.
            lock (lockObject)
            {
                if (messageQueue != null)
                {
                    messageQueue.Enqueue(msg);
                }
                else
                    throw new ObjectDisposedException("TypedMessageDispatcher");
            }
        }

        /// <summary>
        ///  Coroutine that dispatches all queued inbound messages, including any messages queued while
        ///  processing, and keeps running until this dispatcher is disposed.
        /// </summary>
        public IEnumerator DispatchMessages()
        {
            while (messageQueue != null)
            {
                while (messageQueue != null && messageQueue.Count > 0)
                {
                    // TryEnter rather than lock, so the coroutine never blocks the frame; if a
                    // producer holds the lock it logs, yields and retries next frame.
                    if (Monitor.TryEnter(TypedMessageDispatcher.lockObject))
                    {
                        TypedMessage msg;
                        try
                        {
                            // Only the dequeue is locked, so a handler may queue further messages,
                            // and this inner loop dispatches those in the same frame.
                            msg = messageQueue.Dequeue();
                        }
                        finally
                        {
                            Monitor.Exit(TypedMessageDispatcher.lockObject);
                        }

                        Type type = msg.GetType();
                        IHandlerCollection handlerCollection;
                        // A message whose type has no registered handlers is dropped.
                        if (messageHandlers.TryGetValue(type, out handlerCollection))
                        {
                            handlerCollection.Invoke(msg);
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogWarning("Failed to obtain a lock, will try dispatch again next frame.");
                        yield return null;
                    }
                }

                // Once the queue is empty, wait one frame before checking again.
                yield return null;
            }
        }

        public void Dispose()
        {
            // Handler collections are disposed before the map and queue are cleared and nulled.
            lock (lockObject)
            {
                foreach (KeyValuePair<Type, IHandlerCollection> kvp in messageHandlers)
                {
                    kvp.Value.Dispose();
                }
                messageHandlers.Clear();
                messageHandlers = null;
                messageQueue.Clear();
                messageQueue = null;
            }
        }

        private interface IHandlerCollection : IDisposable
        {
            void Invoke(TypedMessage msg);
        }

        private class HandlerCollection<T> : IHandlerCollection where T : TypedMessage
        {
            private List<TypedHandler<T>> typedHandlers;

            public HandlerCollection()
            {
                this.typedHandlers = new List<TypedHandler<T>>();
            }

            public void Add(TypedHandler<T> handler)
            {
                // A delegate already in the list is not added again, so registering the same
                // handler twice still calls it once.
                if (!typedHandlers.Contains(handler))
                {
                    typedHandlers.Add(handler);
                }
            }

            public bool Remove(TypedHandler<T> handler)
            {
                return typedHandlers.Remove(handler);
            }

            void IHandlerCollection.Invoke(TypedMessage msg)
            {
                // Handlers run in registration order; the cast to T holds because the collection
                // was found by the message's own type.
                foreach (TypedHandler<T> handler in typedHandlers)
                {
                    handler((T)msg);
                }
            }

            public void Dispose()
            {
                typedHandlers.Clear();
                typedHandlers = null;
            }
        }
    }
}
