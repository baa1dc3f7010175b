namespace phoenix.enums
{
    /// <summary>Card types as the server names them.</summary>
    public enum CardTypes
    {
        Invalid,
        Power,
        Unit,
        Spell,
        Item,
        Avatar,
        DeckImage
    }
}
