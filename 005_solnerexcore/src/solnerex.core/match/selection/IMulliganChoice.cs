namespace solnerex.core.match.selection
{
    /// The offer of the opening hand: keep it, or redraw it; advancing the offer answers it.
    public interface IMulliganChoice : ISelectionNode
    {
        void MakeMulliganChoice(bool redraw);
    }
}
