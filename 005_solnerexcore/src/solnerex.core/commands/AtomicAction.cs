using System;
using System.Collections;

namespace solnerex.core.commands
{
    /// Runs an action, all at once, as a command.
    public class AtomicAction : Command
    {
        readonly Action action;

        public AtomicAction(Action action)
        {
            this.action = action;
        }

        protected override IEnumerator execute()
        {
            action();
            yield break;
        }
    }
}
