/*
 * Listens on the session for completed achievements. It queues, in arrival order, the names of
 * those that ChestlessRewardHandler has a prefab for. Other code polls HasPendingAchievements and
 * takes the names one at a time with GetNextAchievement.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.achievements.messages.incoming;
using solnerex.core.session;
using UnityEngine;

namespace phoenix.dailyQuests.chestless
{
	/// Keeps, from the session, the completed achievements whose rewards are shown without a chest (those ChestlessRewardHandler has a prefab for).
	public class ChestlessRewardListener : MonoBehaviour
	{
		private readonly Queue<string> pending = new Queue<string>();
		private SessionProvider session;

		private void Start()
		{
			// Without a session no listener is added, so nothing is ever queued.
			if (Finder.TryFind(out session))
			{
				session.AddListener<AchievementCompleted>(onCompleted);
			}
		}

		private void OnDestroy()
		{
			if (session != null)
			{
				session.RemoveListener<AchievementCompleted>(onCompleted);
			}
		}

		private void onCompleted(AchievementCompleted msg)
		{
			// The handler is checked when the message arrives, so an achievement completed while
			// no handler is found is dropped, not queued.
			if (msg.Achievement != null && HasAchievement(msg.Achievement.Name.ID))
			{
				pending.Enqueue(msg.Achievement.Name.ID);
			}
		}

		public bool HasAchievement(string achievementName)
		{
			ChestlessRewardHandler handler;
			return Finder.TryFind(out handler) && handler.GetPrefabForAchievement(achievementName) != null;
		}

		public bool HasPendingAchievements()
		{
			return pending.Count > 0;
		}

		public string GetNextAchievement()
		{
			// Returns null on an empty queue instead of calling Dequeue, which would throw.
			return pending.Count > 0 ? pending.Dequeue() : null;
		}
	}
}
