using solnerex.core.data.composition;

namespace phoenix.data.survival
{
    /// Marks a deck built on the client for an event (the server keeps no copy of it).
    public class FakeDeck : DataComponent
    {
    }
}
