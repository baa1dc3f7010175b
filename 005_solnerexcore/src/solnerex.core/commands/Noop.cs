using System.Collections;

namespace solnerex.core.commands
{
    /// A command that does nothing and ends at once.
    public class Noop : Command
    {
        protected override IEnumerator execute()
        {
            yield break;
        }
    }
}
