using solnerex.core.data.JSON;

namespace phoenix.match.messages
{
    /// The server tells of an effect of the game that the board does not show.
    [SolnerexJsonMessage]
    public class GameEffectMessage : GameMessage
    {
    }
}
