namespace phoenix.enums
{
    /// <summary>State of a campaign node, event round or opponent, parsed from the server's status string (None when unknown).</summary>
    public enum OpponentStatus
    {
        None,
        Available,
        Unavailable,
        Locked,
        Hidden,
        Incomplete,
        Complete,
        Lost
    }
}
