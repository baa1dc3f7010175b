namespace solnerex.core.match.sequence
{
    /// One step of the server's play: a game message, or a whole sequence of them.
    public class SequenceElement
    {
        private readonly IGameMessage message;
        private readonly MatchSequence sequence;

        public SequenceElement(IGameMessage message)
        {
            this.message = message;
        }

        public SequenceElement(MatchSequence sequence)
        {
            this.sequence = sequence;
        }

        public bool IsSequence { get { return sequence != null; } }

        public MatchSequence AsSequence { get { return sequence; } }

        public IGameMessage AsMessage { get { return message; } }

        public override string ToString() { return IsSequence ? sequence.ToString() : message.ToString(); }
    }
}
