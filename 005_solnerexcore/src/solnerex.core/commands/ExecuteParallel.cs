using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace solnerex.core.commands
{
    /// Runs the routines side by side, each as its own coroutine, and ends when all have ended.
    public class ExecuteParallel : Command
    {
        readonly List<IEnumerator> routines;

        public ExecuteParallel(params IEnumerator[] routines) : this((IEnumerable<IEnumerator>)routines) {}

        public ExecuteParallel(IEnumerable<IEnumerator> routines)
        {
            this.routines = routines.ToList();
        }

        protected override IEnumerator execute()
        {
            var running = routines.Select(routine => CommandUtil.Execute(routine)).ToList();
            foreach (var coroutine in running)
            {
                yield return coroutine;
            }
        }
    }
}
