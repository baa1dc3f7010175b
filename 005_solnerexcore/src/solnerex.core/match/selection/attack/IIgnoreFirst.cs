namespace solnerex.core.match.selection.attack
{
    /// An offer whose first cancel (a right click) is ignored rather than taking the player's choices back.
    public interface IIgnoreFirst
    {
        bool IgnoreFirst { get; }
    }
}
