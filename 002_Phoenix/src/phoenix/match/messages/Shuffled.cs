using solnerex.core.data.JSON;

namespace phoenix.match.messages
{
    /// A player's deck was shuffled.
    [SolnerexJsonMessage]
    public class Shuffled : GameMessage
    {
    }
}
