using System.Collections.Generic;
using phoenix.match.prefabs;
using solnerex.core.commands;
using solnerex.core.match.sequence;
using solnerex.core.match.sequence.commands;

namespace solnerex.core.match.commands
{
    /// The base of the game's sequence commands, which the server's sequences are built into by name. Each hands the
    /// commands in it that observe their context the tags of the sequences around them, its own name last.
    public abstract class ContextSequenceCommand : SequenceCommand, IObserveContext
    {
        protected ContextSequenceCommand(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
        {
            SetContext(new PrefabContext());
        }

        /// The tags of this sequence and of those around it.
        public PrefabContext Context { get; private set; }

        public void SetContext(PrefabContext context)
        {
            Context = string.IsNullOrEmpty(Name) ? context : context.WithTags(Name);
            foreach (var command in sequence)
            {
                var observer = command as IObserveContext;
                if (observer != null) observer.SetContext(Context);
            }
        }
    }
}
