namespace phoenix
{
    /// The ladders a player is ranked on; the names are the leagues' names on the wire.
    public enum PhoenixLeagues
    {
        /// <summary>
        /// Declaration order sets each value's number, which the comparer orders by.
        /// </summary>
        Constructed,
        Draft,
        Forge,
        Gauntlet
    }
}
