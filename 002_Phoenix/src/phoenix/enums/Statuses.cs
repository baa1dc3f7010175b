namespace phoenix.enums
{
    /// <summary>Statuses a card in play can carry; their names are also the animator parameters.</summary>
    public enum Statuses
    {
        Stunned,
        Pacified,
        Exerted,
        Aegis,
        Killer,
        Revenged
    }
}
