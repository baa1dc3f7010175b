namespace phoenix.enums
{
    /// <summary>The types cards are shown and filtered by in the deck builder.</summary>
    public enum VisualCardTypes
    {
        Invalid,
        Power,
        Unit,
        Spell,
        Attachment
    }
}
