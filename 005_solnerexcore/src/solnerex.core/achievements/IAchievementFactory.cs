using solnerex.core.achievements.serialization;

namespace solnerex.core.achievements
{
    /// Builds the game's data composition of an achievement; returns the composition's achievement component.
    public interface IAchievementFactory
    {
        AchievementComponent Create(SerializableAchievement achievement);
    }
}
