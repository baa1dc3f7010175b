/*
 * Runs a routine wrapped as interruptable inside a freshly created named context object, exposing
 * the wrapper through an InterruptableContext stored on it. Once the wrapped routine stops
 * yielding, the context is cleaned up, and an optional follow-up routine runs only when the
 * wrapper reports no interrupt.
 */
using System.Collections;
using solnerex.core.commands;
using phoenix.data.context;
using phoenix.command;

namespace phoenix.UI.globalNav.commands
{
    public class ContextInterruptableCommand : Command
    {
        public readonly InterruptableCommand innerInterruptable;
        readonly IEnumerator nextRoutineIfUninterrupted;
        readonly string contextName;

        public ContextInterruptableCommand(string contextName, IEnumerator interruptableRoutine, IEnumerator nextRoutineIfUninterrupted = null)
        {
            this.contextName = contextName;
            innerInterruptable = interruptableRoutine.WithInterrupt();
            this.nextRoutineIfUninterrupted = nextRoutineIfUninterrupted;
        }

        protected override IEnumerator execute()
        {
            var contextObj = ContextObjectUtil.CreateContextObject(contextName);
            var interruptableContext = contextObj.Add(new InterruptableContext());
            // Stored on the context so holders of the context reach the same wrapper this loop
            // steps.
            interruptableContext.Interruptable = innerInterruptable;
            while (innerInterruptable.MoveNext())
            {
                yield return innerInterruptable.Current;
            }


            // Runs whether the routine finished or was interrupted.
            ContextObjectUtil.CleanupContextObject(contextName, true);
           
            // A null follow-up or an interrupted run ends the command here.
            if (nextRoutineIfUninterrupted != null && !innerInterruptable.Interrupted)
            {
                while (nextRoutineIfUninterrupted.MoveNext())
                {
                    yield return nextRoutineIfUninterrupted.Current;
                }
            }
        }
    }
}
