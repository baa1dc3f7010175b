using solnerex.core.match.sequence;

namespace solnerex.core.match.delorean
{
    /// Says which of the server's messages and sequences the selection side may not pass before the animations have shown it.
    public interface ISequenceBlockage
    {
        bool IsBlocker(SequenceElement element);
    }
}
