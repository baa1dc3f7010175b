using System.Collections;
using solnerex.core.data.composition;

namespace solnerex.core.commands
{
    /// Waits, a frame at a time, until the model's version differs from the one it had when the wait began.
    public class WaitForVersionChange : Command
    {
        readonly IVersionedModel model;
        readonly ulong version;

        public WaitForVersionChange(IVersionedModel model)
        {
            this.model = model;
            version = model.Version;
        }

        protected override IEnumerator execute()
        {
            while (model.Version == version)
            {
                yield return null;
            }
        }
    }
}
