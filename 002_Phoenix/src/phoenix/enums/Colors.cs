namespace phoenix.enums
{
    /// <summary>The colours (factions) of cards and runes, in the order of the colour wheel; the int is the wheel position and the campaign lane index.</summary>
    public enum Colors
    {
        Fire = 0,
        Time = 1,
        Justice = 2,
        Primal = 3,
        Shadow = 4,
        Colorless,
        MultiRune
    }
}
