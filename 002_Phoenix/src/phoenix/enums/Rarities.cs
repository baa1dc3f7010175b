namespace phoenix.enums
{
    /// <summary>Card rarities, from the least rare; Invalid for cards without one.</summary>
    public enum Rarities
    {
        Invalid,
        Common,
        Uncommon,
        Rare,
        Legendary,
        Special,
        Weekly
    }
}
