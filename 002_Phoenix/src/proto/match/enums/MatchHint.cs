namespace proto.match.enums
{
    // How a card is hinted during a selection: not at all, as one to take back, or as one to choose.
    public enum MatchHint
    {
        NONE = 0,
        Unselect = 1,
        Select = 2
    }
}
