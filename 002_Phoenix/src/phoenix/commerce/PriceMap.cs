/*
 * Prices a single card by rarity for one buy or sell table. Common, Uncommon and Weekly cards have
 * flat prices. Rare and Legendary prices are looked up by the card's ConstructedPointing.
 */
using System.Collections.Generic;
using solnerex.core;
using phoenix.commerce.commands;
using UnityEngine;
using phoenix.enums;
using phoenix.commerce.messages;

namespace phoenix.commerce
{
	public class PriceMap
	{
		/// <summary>
		/// Holds the Legendary prices keyed by ConstructedPointing, despite the name.
		/// </summary>
		private readonly Dictionary<int, int> epicMap;
		private readonly Dictionary<int, int> rareMap;
		private readonly int common;
		private readonly int uncommon;
		private readonly int weekly;

		public PriceMap(int common, int uncommon, Dictionary<int, int> rareMap, Dictionary<int, int> epicMap, int weekly)
		{
			this.common = common;
			this.uncommon = uncommon;
			this.rareMap = rareMap;
			this.epicMap = epicMap;
			this.weekly = weekly;
		}

		/// <summary>
		/// With rareMap {3: 400}, a Rare card whose pointing is 3 costs 400. Pointing 5 logs an
		/// error and returns 0 instead of throwing. Any other rarity, including the Invalid value
		/// PriceMapping passes for a missing rarity, throws NotSupportedException.
		/// </summary>
		public int GetPrice(Rarities rarity, SingleCommerceData commerceData)
		{
			switch (rarity)
			{
				case Rarities.Common:
					return common;
				case Rarities.Uncommon:
					return uncommon;
				case Rarities.Weekly:
					return weekly;
				case Rarities.Rare:
					if (!rareMap.ContainsKey(commerceData.ConstructedPointing))
					{
						Debug.LogError("No rare price found for ConstructedPointing " + commerceData.ConstructedPointing);
						return 0;
					}
					return rareMap[commerceData.ConstructedPointing];
				case Rarities.Legendary:
					if (!epicMap.ContainsKey(commerceData.ConstructedPointing))
					{
						Debug.LogError("No legendary price found for ConstructedPointing " + commerceData.ConstructedPointing);
						return 0;
					}
					return epicMap[commerceData.ConstructedPointing];
				default:
					throw new System.NotSupportedException("No price for rarity:" + rarity);
			}
		}
	}
}
