using solnerex.core.data.composition;

namespace phoenix.dailyQuests.questProviders
{
	/// A quest's progress in a finished game, as the quest progression shows it: whether the game completed it.
	public class QuestDeltaData : DataComponent
	{
		/// <summary>
		/// Defaults to false until set.
		/// </summary>
		public bool Completed;
	}
}
