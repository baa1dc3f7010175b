using System;
using UnityEngine;
using phoenix.enums;
using phoenix.commerce;

namespace phoenix.tournament
{
	[Serializable]
	public struct TournamentArchetypeRewardSprite
	{
		public string HumanReadableName;
		public string ArchetypeID;
		public Sprite Sprite;
	}

	[Serializable]
	public struct TournamentBinRewardSprite
	{
		public Rarities Rarity;
		public Sprite Sprite;
		public bool IsPremium;
	}

	[Serializable]
	public struct TournamentCurrencyRewardSprite
	{
		public CurrencyTypes CurrencyType;
		public Sprite Sprite;
	}
}
