namespace phoenix.enums
{
    /// <summary>Kinds of league, by the ladder that ranks them: the ranked league is the constructed ladder.</summary>
    public static class LeagueTypes
    {
        public const PhoenixLeagues Ranked = PhoenixLeagues.Constructed;
    }
}
