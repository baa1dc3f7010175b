// Stand-in for the engine's coroutines: an IEnumerator stepped once a frame; a yielded IEnumerator runs nested,
// null waits a frame, a YieldInstruction (WaitForSeconds, AsyncOperation, another Coroutine) waits until it is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual bool keepWaiting { get { return false; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly float seconds;
        /// <summary>
        /// The end time is fixed on the first check and never reset, so a cached instance yielded a
        /// second time does not wait, unlike Unity, where a reused WaitForSeconds waits its full
        /// time again.
        /// </summary>
        float until = -1;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }

        internal override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.time + seconds;
                return Time.time < until;
            }
        }
    }

    /// As the engine's (a CustomYieldInstruction), also a routine that runs until the time has passed.
    public sealed class WaitForSecondsRealtime : YieldInstruction, IEnumerator
    {
        readonly float seconds;
        float until = -1;

        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }

        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { until = -1; }

        internal override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + seconds;
                return Time.realtimeSinceStartup < until;
            }
        }
    }

    /// Waits until the frame's end: the coroutine goes on in the next frame's coroutine step.
    public sealed class WaitForEndOfFrame : YieldInstruction {}

    /// As the engine's (a CustomYieldInstruction), also a routine that runs until the predicate holds.
    public sealed class WaitUntil : YieldInstruction, IEnumerator
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() {}
        internal override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        YieldInstruction waitingFor;
        internal bool done;

        internal Coroutine(IEnumerator routine) { stack.Push(routine); }

        internal override bool keepWaiting { get { return !done; } }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal void Step()
        {
            if (done) return;
            if (waitingFor != null)
            {
                if (waitingFor.keepWaiting) return;
                waitingFor = null;
            }
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is YieldInstruction instruction && instruction.keepWaiting) waitingFor = instruction;
                return;
            }
            done = true;
        }
    }
}
