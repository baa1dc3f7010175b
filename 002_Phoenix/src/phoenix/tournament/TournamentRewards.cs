/*
 * Serializable structs that pair a reward sprite with what it stands for: an archetype ID, a
 * rarity with a premium flag, or a currency type.
 */
using System;
using UnityEngine;
using phoenix.enums;
using phoenix.commerce;

namespace phoenix.tournament
{
	[Serializable]
	public struct ArchetypeRewardSprite
	{
		public string HumanReadableName;
		public string ArchetypeID;
		public Sprite Sprite;
	}

	[Serializable]
	public struct BinRewardSprite
	{
		public Rarities Rarity;
		public Sprite Sprite;
		public bool IsPremium;
	}

	[Serializable]
	public struct CurrencyRewardSprite
	{
		public CurrencyTypes CurrencyType;
		public Sprite Sprite;
	}
}
