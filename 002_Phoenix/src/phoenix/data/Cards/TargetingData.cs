using solnerex.core.data.composition;

namespace phoenix.data.Cards
{
    /// How an entity targets now: whether the targeting arrow is drawn from it.
    public sealed class TargetingData : DataComponent
    {
        /// <summary>
        /// Settable by any holder; nothing here resets it.
        /// </summary>
        public bool IsArrow { get; set; }
    }
}
