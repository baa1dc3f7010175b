/*
 * Shows the reward icons for one friend referral tier. Sprite lookups are built from inspector
 * arrays in start. On each model change, every reward definition gets its matching sprite, wrapped
 * in a new DataComposition and handed to the image provider at the same index.
 */
using solnerex.core.data.composition;
using phoenix.commerce;
using phoenix.data.basic;
using phoenix.data.rewards;
using phoenix.social.data;
using phoenix.tournament;
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.social.components
{
	class FriendReferralRewardItemDisplay : Subscriber<FriendReferralRewardData>
	{
		[SerializeField]
		private SubscriptionProvider[] imageProviders;

		[SerializeField]
		private ArchetypeRewardSprite[] archetypeRewardSprites;

		[SerializeField]
		private CurrencyRewardSprite[] currencyRewardSprites;

		private Dictionary<string, Sprite> archetypeSpriteLookup = new Dictionary<string, Sprite>();
		private Dictionary<CurrencyTypes, Sprite> currencyRewardSpriteLookup = new Dictionary<CurrencyTypes, Sprite>();

		protected override void start()
		{
			base.start();
			createRewardLookup();
		}

		protected override void modelChanged()
		{
			base.modelChanged();

			for(var i = 0; i < model.RewardDefs.Length; i++)
			{
				// Rewards beyond the number of providers are skipped with a warning; providers
				// beyond the number of rewards keep whatever data they had.
				if(i >= imageProviders.Length)
				{
					Debug.LogWarning("There are more kinds of rewards than there are places to show them for tier #" + model.RequiredFriends);
					break;
				}

				var imageProvider = imageProviders[i];
				var data = new DataComposition();
				data.Add(new BasicSprite(getRewardSprite(model.RewardDefs[i])));
				imageProvider.Data = data;
			}

		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so each archetype ID and each currency type
		/// may appear only once in the inspector arrays.
		/// </summary>
		private void createRewardLookup()
		{
			foreach(var archetypeRewardSprite in archetypeRewardSprites)
			{
				archetypeSpriteLookup.Add(archetypeRewardSprite.ArchetypeID, archetypeRewardSprite.Sprite);
			}

			foreach(var currencyRewardSprite in currencyRewardSprites)
			{
				currencyRewardSpriteLookup.Add(currencyRewardSprite.CurrencyType, currencyRewardSprite.Sprite);
			}
		}

		/// <summary>
		/// Archetype rewards are looked up by the string form of their first reward entry, and
		/// currency rewards by currency type. No match, or any other reward type, yields a null
		/// sprite.
		/// </summary>
		private Sprite getRewardSprite(solnerex.core.products.RewardDefinition reward)
		{
			Sprite sprite = null;

			if(reward is ArchetypeReward)
			{
				var archetypeReward = reward as ArchetypeReward;
				archetypeSpriteLookup.TryGetValue(archetypeReward.Rewards[0].ToString(), out sprite);
			}
			else if(reward is PhoenixCurrencyReward)
			{
				var currencyReward = reward as PhoenixCurrencyReward;
				currencyRewardSpriteLookup.TryGetValue(currencyReward.rewardCurrency, out sprite);
			}

			return sprite;
		}
	}
}
