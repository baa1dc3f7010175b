using solnerex.core.localization;

namespace solnerex.core.products
{
    /// Rewards that come with the name of what earned them, shown with the rewards.
    public interface IRewardsWithShownName
    {
        LocalizedString ShownName { get; }
    }
}
