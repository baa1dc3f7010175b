/*
 * Each routine is yielded in turn, so the next begins only after the previous one has finished
 * running.
 */
using System.Collections;
using System.Collections.Generic;

namespace solnerex.core.commands
{
    /// Runs the routines one after another.
    public class ExecuteSerial : Command
    {
        readonly List<IEnumerator> routines;

        public ExecuteSerial(List<IEnumerator> routines)
        {
            // The list is kept as given, not copied.
            this.routines = routines;
        }

        protected override IEnumerator execute()
        {
            foreach (var routine in routines)
            {
                yield return routine;
            }
        }
    }
}
