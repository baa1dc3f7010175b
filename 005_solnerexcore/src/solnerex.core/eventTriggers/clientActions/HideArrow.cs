namespace solnerex.core.eventTriggers.clientActions
{
    /// The client takes a tutorial arrow away.
    public sealed class HideArrow : ClientAction
    {
    }
}
