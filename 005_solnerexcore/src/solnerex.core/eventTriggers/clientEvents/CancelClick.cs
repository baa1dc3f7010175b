namespace solnerex.core.eventTriggers.clientEvents
{
    /// The player cancels the choice back to its start (a right click, a drop outside a target).
    public class CancelClick : ClientEvent
    {
    }
}
