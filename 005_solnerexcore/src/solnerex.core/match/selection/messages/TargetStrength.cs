namespace solnerex.core.match.selection.messages
{
    // How good a target the server hints an entity to be, from a weak harmful one to a strong one.
    public enum TargetStrength
    {
        NONE = 0,
        LOW_NEGATIVE = 1,
        NEGATIVE = 2,
        LOW_STRENGTH = 3,
        POSITIVE = 4,
        STRENGTH = 5,

        /// No hint: an ordinary target.
        Normal = NONE,
        None = NONE,

        /// A target good for its owner: the player's own side (smart auto-pass passes when every target is one).
        Friendly = POSITIVE,

        /// A weak target, drawn with a faint hint.
        WEAK_HINT = LOW_STRENGTH,

        /// A strong target: one the player is expected to take (a forced attacker).
        STRONG_TARGET = STRENGTH,

        /// The names the hint renderer (AnimateHintState) gives them: a harmful target, a weak one (a weak harmful one
        /// shown as weak too) and one the player must take.
        NegativeTarget = NEGATIVE,
        WeakTarget = LOW_STRENGTH,
        WeirdNeverSeenTarget = LOW_NEGATIVE,
        ForcedTarget = STRENGTH
    }
}
