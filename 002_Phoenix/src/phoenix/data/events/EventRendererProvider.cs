/*
 * Unity component holding prefabs assigned in the inspector. It maps a chest reward tier or a
 * round kind to its prefab, and spawns round instances under a given parent.
 */
using UnityEngine;

namespace phoenix.data.events
{
	public class EventRendererProvider : MonoBehaviour
	{
		public GameObject BronzeReward;
		public GameObject SilverReward;
		public GameObject GoldReward;
		public GameObject DiamondReward;
	
		public GameObject Round;
		public GameObject BossRound;
		public GameObject MiniBossRound;
	
		public GameObject GetPrefabForReward(phoenix.enums.ChestRewardStates rewardState) 
		{
			switch (rewardState) {
				case phoenix.enums.ChestRewardStates.Bronze: return BronzeReward;
				case phoenix.enums.ChestRewardStates.Silver: return SilverReward;
				case phoenix.enums.ChestRewardStates.Gold: return GoldReward;
				case phoenix.enums.ChestRewardStates.Diamond: return DiamondReward;
				// Any tier not listed falls back to the bronze prefab instead of returning null.
				default : return BronzeReward;
			}
		}
		
		public GameObject CreateRoundInstance(Transform parent, RoundData round) 
		{
			GameObject prefab = getPrefabForRound (round);
			GameObject result = (GameObject)Instantiate(prefab);
			GameObjectUtil.ParentToAndZeroPosition(result, parent);
			return result;
		}
		
		/// <summary>
		/// Boss is checked before mini-boss, so a round flagged as both uses BossRound; a round
		/// with neither flag gets the plain Round prefab.
		/// </summary>
		private GameObject getPrefabForRound ( RoundData round )
		{
			GameObject result = this.Round;
			if (round.IsBossRound) {
				result = this.BossRound;
			} else if (round.IsMiniBossRound) {
				result = this.MiniBossRound;
			}
			return result;
		}
	}
}
