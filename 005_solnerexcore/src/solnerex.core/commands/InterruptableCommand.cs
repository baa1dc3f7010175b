/*
 * Steps a routine through a NestedRoutine one yield at a time and, before each step, decides
 * whether to stop, either on a deadline set by interruptAfter or on a condition set by
 * interruptOn. Stopping goes through Interrupt, which tells the running routines that receive
 * interrupts and abandons the running commands, innermost first. After any interrupt, whatever
 * caused it, Status reports TIMEOUT; otherwise it passes on the routine's own status when that
 * routine is failable.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace solnerex.core.commands
{
    /// Runs a routine, nested routines and all, so that it can be stopped between any two steps; the routines running
    /// then that receive interrupts are told. Its status is TIMEOUT when it was interrupted.
    public class InterruptableCommand : Command, IInterruptable, IFailable
    {
        readonly IEnumerator routine;
        readonly NestedRoutine steps;
        bool interrupted;
        /// <summary>
        /// Negative means no deadline; set it through interruptAfter before the command starts,
        /// because the deadline is fixed when execution begins.
        /// </summary>
        float timeout = -1;
        Func<bool> interruptWhen;

        public InterruptableCommand(IEnumerator routine)
        {
            this.routine = routine;
            steps = new NestedRoutine(routine);
        }

        internal void interruptAfter(float seconds) { timeout = seconds; }

        internal void interruptOn(Func<bool> condition) { interruptWhen = condition; }

        protected override IEnumerator execute()
        {
            // Example: a timeout of 2 with Time.time at 10 on the first step gives a deadline of
            // 12, and the first check at 12 or later interrupts before that step runs.
            float deadline = Time.time + timeout;
            while (true)
            {
                if (!interrupted && ((timeout >= 0 && Time.time >= deadline) || (interruptWhen != null && interruptWhen())))
                {
                    Interrupt();
                }
                // An interrupt made from outside between frames also ends the loop here, before
                // the next step.
                if (interrupted || !steps.MoveNext()) yield break;
                yield return steps.Current;
            }
        }

        public void Interrupt()
        {
            if (interrupted || Completed) return;
            interrupted = true;
            // Each routine is told before it is abandoned, on a list copied from the stack,
            // innermost first.
            foreach (var inner in steps.Running.ToList())
            {
                var receiver = inner as IReceivesInterrupt;
                if (receiver != null) receiver.Interrupted();
                var command = inner as Command;
                if (command != null) command.abandon();
            }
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
