/*
 * Inspector-configured lookup from an achievement name to the prefab that presents it.
 */
using solnerex.core.localization;
using System;
using UnityEngine;

namespace phoenix.dailyQuests.chestless
{
	internal class ChestlessRewardHandler : MonoBehaviour
	{

		[Serializable]
		private class RewardAchievement
		{
			public string AchievementName;
			public GameObject Prefab;
		}

		[SerializeField] private RewardAchievement[] adhocPresented = new RewardAchievement[0];

		public GameObject GetPrefabForAchievement(string achievement)
		{
			// Linear search: the first matching entry wins, and an unknown name returns null.
			foreach (RewardAchievement reward in adhocPresented)
			{
				if (reward.AchievementName == achievement)
				{
					return reward.Prefab;
				}
			}
			return null;
		}
		
	}
}
