/*
 * Lets an existing routine run where a command is expected; execution yields it as a single nested
 * step, and ToString shows the routine.
 */
using System.Collections;

namespace solnerex.core.commands
{
    /// A routine run as a command.
    public class RoutineCommand : Command
    {
        readonly IEnumerator routine;

        public RoutineCommand(IEnumerator routine)
        {
            this.routine = routine;
        }

        protected override IEnumerator execute()
        {
            yield return routine;
        }

        public override string ToString() { return routine.ToString(); }
    }
}
