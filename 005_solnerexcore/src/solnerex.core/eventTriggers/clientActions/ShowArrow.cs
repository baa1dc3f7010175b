namespace solnerex.core.eventTriggers.clientActions
{
    /// The client points a tutorial arrow at something.
    public sealed class ShowArrow : ClientAction
    {
    }
}
