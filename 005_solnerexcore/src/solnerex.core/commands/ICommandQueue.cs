using System.Collections.Generic;

namespace solnerex.core.commands
{
    /// A queue that runs the commands given to it one after the other.
    public interface ICommandQueue
    {
        Command CurrentCommand { get; }
        IEnumerable<Command> Queue { get; }
        bool Active { get; }
        void Enqueue(Command command);
        bool Contains(Command command);
        void Clear();
    }
}
