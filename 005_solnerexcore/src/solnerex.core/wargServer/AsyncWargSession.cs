using System;
using System.Collections.Generic;

namespace solnerex.core.wargServer
{
    /// A session whose transport receives on its own thread: what arrives is queued, and dispatched on the engine's frame.
    public class AsyncWargSession : WargSession
    {
        readonly Queue<Action> received = new Queue<Action>();

        /// The transport's side, from any thread: a message from the server, to be dispatched on the next frame.
        public void Receive(string json)
        {
            lock (received) received.Enqueue(() => Dispatch(json));
        }

        /// The loss of the connection reaches the listeners after the messages received before it.
        protected override void lost(DisconnectReasons reason)
        {
            lock (received) received.Enqueue(() => Disconnect(reason));
        }

        public void DispatchReceived()
        {
            Action next;
            while (true)
            {
                lock (received)
                {
                    if (received.Count == 0) return;
                    next = received.Dequeue();
                }
                next();
            }
        }
    }
}
