/*
 * An achievement or quest id is compared by its string, so separate objects with the same text are
 * equal, hash alike and match as dictionary keys, as DailyQuests relies on.
 */
namespace solnerex.core.achievements
{
    /// The id of an achievement (or quest).
    public class AchievementID
    {
        readonly string id;

        public AchievementID(string id)
        {
            this.id = id;
        }

        public override string ToString() { return id; }
        public override bool Equals(object obj) { return obj is AchievementID other && other.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }

        /// <summary>
        /// A null left side equals only null.
        /// </summary>
        public static bool operator ==(AchievementID a, AchievementID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(AchievementID a, AchievementID b) { return !(a == b); }
    }
}
