using System;
using UnityEngine;
using phoenix.commerce;

namespace phoenix.tournament
{
	/// The picture shown for a reward of a currency.
	[Serializable]
	public struct CurrencyRewardSprite
	{
		public CurrencyTypes CurrencyType;
		public Sprite Sprite;
	}
}
