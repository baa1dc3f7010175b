using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.commands;

namespace solnerex.core.match.sequence.commands
{
    /// A server sequence run as a command: the commands of its messages, run as the sequence's executeSequence() orders them.
    /// An interrupt goes on to the commands of it that are running, then to its interrupted() hook.
    public abstract class SequenceCommand : Command, IReceivesInterrupt
    {
        protected readonly IList<Command> sequence;

        protected SequenceCommand(SequenceID id, string name, IList<Command> commands)
        {
            ID = id;
            Name = name;
            sequence = commands ?? new List<Command>();
        }

        public SequenceID ID { get; private set; }

        public string Name { get; private set; }

        public IEnumerable<Command> Sequence { get { return sequence; } }

        /// The attributes the server gave the sequence.
        public attributes.ReadOnlyAttributes Attributes { get; set; }

        /// One of the sequence's attributes (empty when the server gave none).
        public attributes.ReadOnlyAttribute<T> GetAttribute<T>(attributes.AttributeDefinition<T> definition)
        {
            return (Attributes ?? (Attributes = new attributes.ReadOnlyAttributes())).GetAttribute(definition);
        }

        protected abstract IEnumerator executeSequence();

        protected override IEnumerator execute()
        {
            return executeSequence();
        }

        void IReceivesInterrupt.Interrupted()
        {
            foreach (var running in sequence.Where(command => command.Started && !command.Completed).OfType<IReceivesInterrupt>())
            {
                running.Interrupted();
            }
            interrupted();
        }

        /// Cleans up after an interrupt.
        protected virtual void interrupted() {}

        /// The sequence and its commands, nested sequences indented, for the log.
        public string LogMessage()
        {
            return ToString() + string.Concat(sequence.Select(command =>
                "\n  " + (command is SequenceCommand nested ? nested.LogMessage().Replace("\n", "\n  ") : command.ToString())));
        }

        public override string ToString() { return string.Format("{0} '{1}' ({2})", GetType().Name, Name, ID); }
    }
}
