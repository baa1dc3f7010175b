using System;
using UnityEngine;

namespace phoenix
{
	/// Where a player's attacker is presented before it fights: to the left or to the right of the field.
	[Serializable]
	public class CombatPresent
	{
		/// <summary>
		/// Serializable, so both anchors are set on the owning component in the Unity inspector.
		/// </summary>
		public Transform Left;
		public Transform Right;
	}
}
