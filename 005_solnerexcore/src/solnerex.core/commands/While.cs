using System;
using System.Collections;

namespace solnerex.core.commands
{
    /// Waits, a frame at a time, for as long as the condition holds.
    public class While : Command
    {
        readonly Func<bool> condition;

        public While(Func<bool> condition)
        {
            this.condition = condition;
        }

        protected override IEnumerator execute()
        {
            while (condition())
            {
                yield return null;
            }
        }
    }
}
