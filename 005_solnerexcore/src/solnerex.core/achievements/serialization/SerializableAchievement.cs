using JsonFx.Json;
using solnerex.core.attributes;
using solnerex.core.localization;

namespace solnerex.core.achievements.serialization
{
    /// An achievement (or quest) as the server defines it: id, name and attributes.
    public class SerializableAchievement
    {
        [JsonName("achievementID")]
        public AchievementID AchievementID;

        [JsonName("name")]
        public string NameID;

        [JsonName("attributes")]
        public MutableAttributes Attributes = new MutableAttributes();

        [JsonIgnore]
        public LocalizableText Name { get { return NameID; } }
    }
}
