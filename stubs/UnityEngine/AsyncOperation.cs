// Stand-in for UnityEngine.AsyncOperation: an operation that a coroutine can wait for.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly Func<bool> finished;
        internal Action completion;

        internal AsyncOperation(Func<bool> finished) { this.finished = finished; }

        public bool isDone { get { return finished(); } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;

        internal override bool keepWaiting { get { return !isDone; } }
    }
}
