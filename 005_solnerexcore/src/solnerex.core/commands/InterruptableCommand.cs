using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace solnerex.core.commands
{
    /// Runs a routine, nested routines and all, so that it can be stopped between any two steps; a routine that
    /// receives interrupts is told. Its status is TIMEOUT when it was interrupted.
    public class InterruptableCommand : Command, IInterruptable, IFailable
    {
        readonly IEnumerator routine;
        bool interrupted;
        float timeout = -1;

        public InterruptableCommand(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal void interruptAfter(float seconds) { timeout = seconds; }

        protected override IEnumerator execute()
        {
            float deadline = Time.time + timeout;
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            while (stack.Count > 0)
            {
                if (interrupted) yield break;
                if (timeout >= 0 && Time.time >= deadline)
                {
                    Interrupt();
                    yield break;
                }
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                yield return top.Current;
            }
        }

        public void Interrupt()
        {
            if (interrupted || Completed) return;
            interrupted = true;
            var receiver = routine as IReceivesInterrupt;
            if (receiver != null) receiver.Interrupted();
        }

        public bool Interrupted { get { return interrupted; } }

        public ErrorInfo Status()
        {
            if (interrupted) return ErrorInfo.TIMEOUT;
            var failable = routine as IFailable;
            return failable != null ? failable.Status() : ErrorInfo.NONE;
        }
    }
}
