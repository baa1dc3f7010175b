using solnerex.core.data.JSON;
using solnerex.core.matchmaking;

namespace phoenix.survival.messages.outgoing
{
    /// <summary>Asks the server for the next game of the player's gauntlet run.</summary>
    [SolnerexJsonMessage(false)]
    public class SurvivalModePlayGame : NetworkMessageEvent, IWargRequest
    {
    }
}
