/*
 * At Start, asks the ChestlessRewardListener for the next achievement, finds its prefab through
 * the ChestlessRewardHandler and instantiates it under this transform.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.dailyQuests.chestless
{
	internal class ChestlessRewards : MonoBehaviour
	{
		private void Start()
		{
			ChestlessRewardListener listener = Finder.FindOrThrow<ChestlessRewardListener>();
			ChestlessRewardHandler handler = Finder.FindOrThrow<ChestlessRewardHandler>();

			string nextAchievement = listener.GetNextAchievement();
			GameObject rewardPrefab = handler.GetPrefabForAchievement(nextAchievement);
			GameObject rewardGameObject = Instantiate(rewardPrefab);
			// Passing false keeps the prefab's local position, rotation and scale under the new
			// parent.
			rewardGameObject.transform.SetParent(transform, false);
		}
	}
}
