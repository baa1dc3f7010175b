using phoenix.match.targeting.stack;

namespace solnerex.core.match.delorean
{
    /// A model of a game's state built from its messages (the one animated, or the one the player selects from).
    public interface IMatchData
    {
        StackEffects StackEffects { get; }
    }
}
