using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;

namespace solnerex.core
{
    /// A change to the match model carried by a game message: whichever of them runs, the changes of the messages received
    /// before it are applied first, each once, so the model follows the server's order even when animations overlap.
    public abstract class TemporallyEnforcedCommand : Command
    {
        static readonly LinkedList<TemporallyEnforcedCommand> pending = new LinkedList<TemporallyEnforcedCommand>();

        readonly LinkedListNode<TemporallyEnforcedCommand> node;

        protected TemporallyEnforcedCommand()
        {
            node = pending.AddLast(this);
        }

        /// Applies the change to the model.
        protected abstract void apply();

        /// Counts the change as applied without applying it (the model was rebuilt from a later state).
        public void MarkExecuted()
        {
            if (node.List != null) pending.Remove(node);
        }

        /// Forgets every change not yet applied, as when the match or the session ends.
        public static new void Reset()
        {
            pending.Clear();
        }

        protected override IEnumerator execute()
        {
            while (node.List != null)
            {
                var first = pending.First.Value;
                pending.RemoveFirst();
                first.apply();
            }
            yield break;
        }
    }
}
