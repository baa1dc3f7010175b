namespace solnerex.core.match
{
    /// A message of one game on the game server.
    public interface IGameMessage
    {
        GameID GameID { get; }
    }
}
