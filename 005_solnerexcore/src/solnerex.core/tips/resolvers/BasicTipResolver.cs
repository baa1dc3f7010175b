using solnerex.core.tips.data;

namespace solnerex.core.tips.resolvers
{
    /// A resolver holding its tip; the game says when it is met.
    public abstract class BasicTipResolver : ITipResolver
    {
        public TipData Data { get; set; }

        public abstract bool Met();
    }
}
