// Stand-in for UnityEngine.AsyncOperation: an operation that a coroutine can wait for.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly Func<bool> finished;

        internal AsyncOperation(Func<bool> finished) { this.finished = finished; }

        public bool isDone { get { return finished(); } }

        internal override bool keepWaiting { get { return !isDone; } }
    }
}
