using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.match.sequence;
using solnerex.core.match.sequence.commands;

namespace solnerex.core.match.commands
{
    /// The base of the game's sequence commands, which the server's sequences are built into by name.
    public abstract class ContextSequenceCommand : SequenceCommand
    {
        protected ContextSequenceCommand(SequenceID id, string name, IList<Command> commands) : base(id, name, commands) {}
    }
}
