using solnerex.core.achievements;
using solnerex.core.data.JSON;
using JsonFx.Json;

namespace phoenix.dailyQuests
{
	/// Asks the server to replace one of the player's daily quests with another.
	[SolnerexJsonMessage(false)]
	public class RerollDailyQuest
	{
		/// <summary>
		/// The quest to replace.
		/// </summary>
		[JsonName("achievementID")]
		public AchievementID AchievementID;
	}
}
