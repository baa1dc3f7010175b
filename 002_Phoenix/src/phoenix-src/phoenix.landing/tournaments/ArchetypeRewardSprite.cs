using System;
using UnityEngine;

namespace phoenix.tournament
{
	/// The picture shown for a reward of one card (its archetype ID).
	[Serializable]
	public struct ArchetypeRewardSprite
	{
		public string ArchetypeID;
		public Sprite Sprite;
	}
}
