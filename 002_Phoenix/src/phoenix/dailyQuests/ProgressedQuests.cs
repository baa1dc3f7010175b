using System.Collections.Generic;
using phoenix.dailyQuests.weeklyQuests;
using UnityEngine;

namespace phoenix.dailyQuests
{
	/// The quest progress of finished games, waiting to be shown in the QuestProgression scene before their rewards.
	public class ProgressedQuests : MonoBehaviour
	{
		/// <summary>
		/// First in, first out, so progress comes back in the order it was enqueued.
		/// </summary>
		private readonly Queue<WeeklyCardProgress> progressed = new Queue<WeeklyCardProgress>();

		public void Enqueue(WeeklyCardProgress progress)
		{
			progressed.Enqueue(progress);
		}

		public bool AnyEnqueued()
		{
			return progressed.Count > 0;
		}
	}
}
