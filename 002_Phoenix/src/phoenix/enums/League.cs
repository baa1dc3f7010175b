namespace phoenix.enums
{
    /// <summary>Ranked league tiers from the lowest; the next tier is the next value. Unranked lies below them all.</summary>
    public enum League
    {
        Unranked = -1,
        Bronze = 0,
        Silver,
        Gold,
        Diamond,
        Master,
        InPlacement
    }
}
