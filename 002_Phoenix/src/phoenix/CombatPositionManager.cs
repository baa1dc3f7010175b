/*
 * Spawns and tracks one target object per entity at world positions used for combat, plus a combat
 * present slot and per-side offsets. Each target is a copy of TargetPrefab, parented here, bound
 * to its entity and stored by entity ID. CombatPresent places a target at the left or right preset
 * of the chosen player's CombatPresent, and ClearPresent removes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using phoenix.match.animation;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.data.composition;

namespace phoenix
{
	public class CombatPositionManager : MonoBehaviour
	{
		/// <summary>
		/// At most one target exists per entity ID; AddTarget skips an ID already present without
		/// moving its target.
		/// </summary>
		private Dictionary<EntityID, SubscriptionProvider> targets = new Dictionary<EntityID, SubscriptionProvider>();

		private AnimationMatchData match;

		[SerializeField] private SubscriptionProvider TargetPrefab;

		[SerializeField] private CombatPresent CombatPresentPlayer1;
		[SerializeField] private CombatPresent CombatPresentPlayer2;
		private EntityComponent combatPresented;
		private Transform presentTransform;

		public Vector3 Player1AvatarOffset;
		public Vector3 Player2AvatarOffset;

		public Vector3 Player1TokenOffset;
		public Vector3 Player2TokenOffset;

		public float AttackPathLength;

		public void CombatPresent(EntityComponent entity, bool player1, bool right)
		{
			combatPresented = entity;
			var presetLocation = player1 ? CombatPresentPlayer1 : CombatPresentPlayer2;
			presentTransform = right ? presetLocation.Right : presetLocation.Left;
			AddTarget(entity, presentTransform.position, Vector3.zero);
		}

		public void ClearPresent()
		{
			if (combatPresented != null)
			{
				RemoveTarget(combatPresented);
				combatPresented = null;
			}
		}

		public void AddTarget(EntityComponent entity, Vector3 position, Vector3 offset)
		{
			if (!targets.ContainsKey(entity.EntityID))
			{
				var instance = Instantiate<SubscriptionProvider>(TargetPrefab);
				instance.transform.parent = this.transform;
				instance.transform.position = position + offset;
				targets.Add(entity.EntityID, instance);
				instance.Data = entity;
			}
		}

		public void RemoveTarget(EntityComponent entity)
		{
			// The indexer throws KeyNotFoundException for an entity with no target.
			Destroy(targets[entity.EntityID].gameObject);
			targets.Remove(entity.EntityID);
		}

		public void RemoveAllTargets()
		{
			// The entities are copied to a list first because RemoveTarget changes the dictionary,
			// which would break a direct enumeration of it.
			var entities = targets.Values.Select(x => x.Data.GetOne<EntityComponent>()).ToList();
			foreach (var entity in entities)
				RemoveTarget(entity);
			combatPresented = null;
		}

		public Vector3 GetOffset(EntityComponent defender, Vector3 defenderPos, Vector3 attackerPos)
		{
			// The match is looked up on first use and kept for later calls.
			if (match == null)
				Finder.TryFind<AnimationMatchData>(out match);
			var offset = new Vector3(0, 0, 0);

			// Avatars are checked before tokens: player 1's avatar, then player 2's, then anything
			// controlled by player 1, with every other entity getting player 2's token offset.
			if (match.Entities.Player1.Player == defender)
				offset = Player1AvatarOffset;
			else if (match.Entities.Player2.Player == defender)
				offset = Player2AvatarOffset;
			else if (phoenix.data.EntityUtil.ControlledBy(defender, match.Player1Entity))
				offset = Player1TokenOffset;
			else
				offset = Player2TokenOffset;

			return offset;
		}
	}
}
