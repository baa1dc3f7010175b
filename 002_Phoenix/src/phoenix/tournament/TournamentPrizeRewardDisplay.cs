/*
 * Holds what a tournament prize entry needs for display: its reward definition, sprite, sprite
 * name and amount.
 */
using solnerex.core.products;
using UnityEngine;

namespace phoenix.tournament
{
	public class TournamentPrizeRewardDisplay
	{
		public readonly RewardDefinition RewardDefinition;
		public readonly string SpriteName;
		public readonly UnityEngine.Sprite RewardSprite;
		/// <summary>
		/// Unlike the other fields, this one is not readonly and can change after construction.
		/// </summary>
		public int RewardAmount;

		public TournamentPrizeRewardDisplay(RewardDefinition rewardDefinition, UnityEngine.Sprite rewardSprite, int rewardAmount)
		{
			this.RewardDefinition = rewardDefinition;
			// The name is read at construction, so a null sprite throws here.
			this.SpriteName = rewardSprite.name;
			this.RewardSprite = rewardSprite;
			this.RewardAmount = rewardAmount;
		}
	}
}
