namespace solnerex.core.match.selection
{
    /// One step of the choice the server offers; games give its kinds (a sideboard choice...) their own members.
    public interface ISelectionNode
    {
    }
}
