namespace phoenix.match
{
    /// The render layers of the playmat's card requesters; a higher one is applied later and overrides the lower.
    public enum MatchCardLayer
    {
        BaseLayer = 0,
        ClickAndDrag = 160,
    }
}
