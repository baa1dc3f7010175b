namespace phoenix.enums
{
    /// <summary>Kinds of league.</summary>
    public enum LeagueTypes
    {
        Ranked
    }
}
