namespace solnerex.core.eventTriggers.clientActions
{
    /// The client plays a line of voiceover.
    public sealed class Voiceover : ClientAction
    {
    }
}
