using System.Collections.Generic;

namespace solnerex.core.wargServer
{
    /// A session whose transport receives on its own thread: what arrives is queued, and dispatched on the engine's frame.
    public class AsyncWargSession : WargSession
    {
        readonly Queue<string> received = new Queue<string>();

        /// The transport's side, from any thread: a message from the server, to be dispatched on the next frame.
        public void Receive(string json)
        {
            lock (received) received.Enqueue(json);
        }

        public void DispatchReceived()
        {
            string json;
            while (true)
            {
                lock (received)
                {
                    if (received.Count == 0) return;
                    json = received.Dequeue();
                }
                Dispatch(json);
            }
        }
    }
}
