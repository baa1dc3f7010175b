using solnerex.core.data.JSON;

namespace phoenix.leaderboards.messages.outgoing
{
    /// Asks the server for the current season (answered by PhoenixLeagueInfo).
    [SolnerexJsonMessage(false)]
    public class PhoenixRequestLeagueInfo
    {
    }
}
