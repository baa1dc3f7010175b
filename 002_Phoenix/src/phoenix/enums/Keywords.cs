namespace phoenix.enums
{
    /// <summary>Card keywords (parsed from tip masks and game terms).</summary>
    public enum Keywords
    {
        Flying,
        Deadly,
        Killer,
        Aegis,
        Warcry,
        Revenge,
        Powersurge,
        DoubleDamage,
        Ambush,
        Unblockable
    }
}
