namespace solnerex.core.eventTriggers.clientEvents
{
    /// The turn passes to the other player.
    public class PlayerSwap : ClientEvent
    {
    }
}
