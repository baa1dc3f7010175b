using solnerex.core.data.composition;

namespace phoenix.match.emotes.context
{
    /// The match's "MutedContext": whether the player has muted the opponent's emotes, and the totem's tickles.
    public class MutedContext : DataComponent
    {
        public bool isMuted;

        public bool TickleMuted { get; set; }
    }
}
