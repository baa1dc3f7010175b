using solnerex.core.tips.data;

namespace solnerex.core.tips.resolvers
{
    /// Decides whether the tip it is given should be shown now.
    public interface ITipResolver
    {
        TipData Data { get; set; }

        bool Met();
    }
}
