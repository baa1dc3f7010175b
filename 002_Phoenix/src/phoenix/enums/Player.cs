namespace phoenix.enums
{
    /// <summary>A match seat.</summary>
    public enum Player
    {
        Player1,
        Player2
    }
}
