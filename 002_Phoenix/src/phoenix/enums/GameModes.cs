namespace phoenix.enums
{
    /// <summary>The mode a match, event or deck belongs to; its name is sent to the server and parsed from league names.</summary>
    public enum GameModes
    {
        None,
        Campaign,
        Story,
        Puzzle,
        Draft,
        Forge,
        Gauntlet,
        Event,
        Ranked,
        Casual,
        Normal,
        Versus,
        Phoenix1v1Casual,
        Challenge,
        Demo,
        Unknown
    }
}
