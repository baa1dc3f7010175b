/*
 * Records combat pairings in a match in two mirrored maps. The first holds each attacker with the
 * defenders it targets and the special effect types on each pair. The second holds each defender
 * with the attackers it faces and their effect types. A separate set records attackers that have
 * dealt damage. Each change to either map goes through markDirty, which advances Version and drops
 * the cached pair list that DefenderPairs rebuilds on demand. Special effects can only be added to
 * a pair that BeginAttack or BeginDefend created first, since those methods index the maps
 * directly.
 */
using System.Collections.Generic;
using phoenix.data;
using phoenix.enums;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.data.composition;

namespace phoenix.match
{
	public class AttackEffects : IVersionedModel
	{
		private readonly PhoenixEntities entitiesLookup;

		/// <summary>
		/// Attacker id, then defender id, then the special effect types on that pairing.
		/// </summary>
		private readonly Dictionary<EntityID, Dictionary<EntityID, List<CombatEffectType>>> attackEffects = new Dictionary<EntityID, Dictionary<EntityID, List<CombatEffectType>>>();
		/// <summary>
		/// The same shape keyed the other way: defender id, then attacker id, then effect types.
		/// </summary>
		private readonly Dictionary<EntityID, Dictionary<EntityID, List<CombatEffectType>>> defendEffects = new Dictionary<EntityID, Dictionary<EntityID, List<CombatEffectType>>>();
		/// <summary>
		/// Changes to this set do not advance Version; only Clear empties it.
		/// </summary>
		private readonly HashSet<EntityID> attackerDamageDone = new HashSet<EntityID>();

		/// <summary>
		/// Null means the pair list must be rebuilt on the next read of DefenderPairs.
		/// </summary>
		private List<KeyValuePair<EntityID, EntityID>> cachedDefenderPairs;

		public AttackEffects(PhoenixEntities entitiesLookup)
		{
			this.entitiesLookup = entitiesLookup;
		}

		/// <summary>
		/// Flattens the defend map into (defender, attacker) pairs: a defender D facing attackers A
		/// and B yields (D, A) and (D, B). The returned list is the cache itself, so changing it
		/// alters later reads until the next markDirty.
		/// </summary>
		public List<KeyValuePair<EntityID, EntityID>> DefenderPairs
		{
			get
			{
				if (cachedDefenderPairs == null)
				{
					cachedDefenderPairs = new List<KeyValuePair<EntityID, EntityID>>(defendEffects.Count);
					foreach (var pair in defendEffects)
					{
						foreach (var defIdPair in pair.Value.Keys)
						{
							cachedDefenderPairs.Add(new KeyValuePair<EntityID, EntityID>(pair.Key, defIdPair));
						}
					}
				}
				return cachedDefenderPairs;
			}
		}

		public ulong Version { get; private set; }

		/// <summary>
		/// Only the attacker-to-defender pairings of other are copied, each with an empty effect
		/// list; other's special attack effects, its defend entries and its damage set are not
		/// carried over, since Clear has emptied them here.
		/// </summary>
		public void InitializeFrom(AttackEffects other)
		{
			Clear();
			foreach (var kvp in other.attackEffects)
			{
				// Since we are taking copies, only the attacker itself is enough to fix the attacker effects if any change occurs
				var attackerId = kvp.Key;
				foreach (var defenderIdPair in other.attackEffects[attackerId])
				{
					BeginAttack(attackerId, defenderIdPair.Key);
				}
			}
			// We could technically avoid recalculating Defend effect changes, since this is used for resimulation and they don't change there.
			// but the increase memory and effort to maintain complex changes of new primitive is probably not worth the time
			markDirty();
		}

		/// <summary>
		/// Repeated calls with the same pair change nothing; Version advances only when a new pair
		/// is added.
		/// </summary>
		public void BeginAttack(EntityID attackerID, EntityID defenderID)
		{
			Dictionary<EntityID, List<CombatEffectType>> defIdPair;
			if (!attackEffects.TryGetValue(attackerID, out defIdPair))
			{
				defIdPair = new Dictionary<EntityID, List<CombatEffectType>>();
				attackEffects.Add(attackerID, defIdPair);
			}

			if (!defIdPair.ContainsKey(defenderID))
			{
				defIdPair.Add(defenderID, new List<CombatEffectType>());
				markDirty();

			}
		}

		/// <summary>
		/// Throws KeyNotFoundException if BeginAttack was not called for this pair; an effect
		/// already present is not added twice.
		/// </summary>
		public void BeginSpecialAttackEffect(EntityID attackerID, EntityID defenderID, CombatEffectType combatType)
		{
			List<CombatEffectType> createEffects = attackEffects[attackerID][defenderID];

			if (createEffects.Contains(combatType))
			{
				return;
			}

			createEffects.Add(combatType);
			markDirty();
		}

		/// <summary>
		/// Removes the effect from every defender of this attacker; Version advances once for each
		/// list it was actually removed from.
		/// </summary>
		public void ClearSpecialAttackEffect(EntityID attackerID, CombatEffectType combatType)
		{
			Dictionary<EntityID, List<CombatEffectType>> defenderEntityIds;
			if (attackEffects.TryGetValue(attackerID, out defenderEntityIds))
			{
				foreach (var combatEffectsList in defenderEntityIds)
				{
					if (combatEffectsList.Value.Remove(combatType))
					{
						markDirty();
					}
				}
			}
		}

		/// <summary>
		/// Drops the attacker with all its pairings and effects; the defend map is left as it is.
		/// </summary>
		public void ClearAttackEffects(EntityID attackerID)
		{
			if (attackEffects.Remove(attackerID))
			{
				markDirty();
			}
		}

		/// <summary>
		/// Moves the old attacker's defenders and effects to the new id and removes the old id. For
		/// a defender both share, the old effects replace the new ones; the new attacker's other
		/// defenders stay. Example: A→{D1:[x]} into B→{D1:[y], D2:[z]} gives B→{D1:[x], D2:[z]}.
		/// Version advances even when the old id is absent, because an empty entry is still created
		/// for the new id. The defend map is not touched.
		/// </summary>
		public void SwapAttacker(EntityID oldAttackerID, EntityID newAttackerID)
		{
			if (oldAttackerID != newAttackerID)
			{
				Dictionary<EntityID, List<CombatEffectType>> newAttacker;
				if (!attackEffects.TryGetValue(newAttackerID, out newAttacker))
				{
					newAttacker = new Dictionary<EntityID, List<CombatEffectType>>();
					attackEffects.Add(newAttackerID, newAttacker);
				}

				Dictionary<EntityID, List<CombatEffectType>> oldAttacker;
				if (attackEffects.TryGetValue(oldAttackerID, out oldAttacker))
				{
					foreach (var kvp in oldAttacker)
					{
						List<CombatEffectType> oldList;
						if (!newAttacker.TryGetValue(kvp.Key, out oldList))
						{
							oldList = new List<CombatEffectType>();
							newAttacker.Add(kvp.Key, oldList);
						}
						else
						{
							oldList.Clear();
						}

						foreach (var newEffectReason in kvp.Value)
						{
							oldList.Add(newEffectReason);
						}
					}
					attackEffects.Remove(oldAttackerID);
				}
				markDirty();
			}
		}

		public bool IsAttacking(EntityID attackerID)
		{
			return attackEffects.ContainsKey(attackerID);
		}

		public void AttackDamaged(EntityID entityId)
		{
			attackerDamageDone.Add(entityId);
		}

		public bool HasAttackerAttacked(EntityID entityId)
		{
			return attackerDamageDone.Contains(entityId);
		}

		public bool IsAttackingAnyWithSpecialType(EntityID attackerID, CombatEffectType combatType)
		{
			Dictionary<EntityID, List<CombatEffectType>> attackees;
			if (attackEffects.TryGetValue(attackerID, out attackees))
			{
				foreach (var effectTypesList in attackees)
				{
					if (effectTypesList.Value.Contains(combatType))
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool IsAttackingWithSpecialType(EntityID attackerID, EntityID defenderID, CombatEffectType combatType)
		{
			Dictionary<EntityID, List<CombatEffectType>> attackees;
			List<CombatEffectType> effectTypesList;
			if (attackEffects.TryGetValue(attackerID, out attackees) && attackees.TryGetValue(defenderID, out effectTypesList))
			{
				return effectTypesList.Contains(combatType);
			}

			return false;
		}

		/// <summary>
		/// True only when the attacker is attacking, its entity is not a player according to
		/// EntityUtil, and at least one defender lists it.
		/// </summary>
		public bool IsBlocked(EntityID attackerID)
		{
			if (attackEffects.ContainsKey(attackerID) && !EntityUtil.IsPlayer(entitiesLookup[attackerID]))
			{
				foreach (var defendingEntity in defendEffects)
				{
					if (defendingEntity.Value.ContainsKey(attackerID))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Throws KeyNotFoundException for an attacker with no entry; otherwise returns the first
		/// defender the dictionary enumerates, or null when the attacker has no defenders.
		/// </summary>
		public EntityID GetFirstDefenderByAttacker(EntityID attackerID)
		{
			var attackedDictionary = attackEffects[attackerID];
			if (attackedDictionary.Count > 0)
			{
				foreach (var kvp in attackedDictionary)
				{
					return kvp.Key;
				}
			}
			return null;
		}

		/// <summary>
		/// Mirrors BeginAttack with the defender as the outer key; a repeated pair changes nothing.
		/// </summary>
		public void BeginDefend(EntityID defenderID, EntityID attackerID)
		{
			Dictionary<EntityID, List<CombatEffectType>> attackerIdPair;
			if (!defendEffects.TryGetValue(defenderID, out attackerIdPair))
			{
				attackerIdPair = new Dictionary<EntityID, List<CombatEffectType>>();
				defendEffects.Add(defenderID, attackerIdPair);
			}

			if (!attackerIdPair.ContainsKey(attackerID))
			{
				attackerIdPair.Add(attackerID, new List<CombatEffectType>());
				markDirty();
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException unless BeginDefend created this pair; an effect already
		/// present is ignored.
		/// </summary>
		public void BeginSpecialDefendEffect(EntityID defenderID, EntityID attackerID, CombatEffectType combatType)
		{
			List<CombatEffectType> createEffects = defendEffects[defenderID][attackerID];

			if (!createEffects.Contains(combatType))
			{
				createEffects.Add(combatType);
				markDirty();
			}
		}

		public void ClearSpecialDefendEffect(EntityID defenderID, EntityID attackerID, CombatEffectType combatType)
		{
			Dictionary<EntityID, List<CombatEffectType>> attackerEntityIds;
			List<CombatEffectType> combatEffectsList;
			if (defendEffects.TryGetValue(defenderID, out attackerEntityIds) && attackerEntityIds.TryGetValue(attackerID, out combatEffectsList) && combatEffectsList.Remove(combatType))
			{
				markDirty();
			}
		}

		public void ClearDefendEffects(EntityID defenderID)
		{
			if (defendEffects.Remove(defenderID))
			{
				markDirty();
			}
		}

		/// <summary>
		/// Mirrors SwapAttacker on the defend map. Shared attacker entries are overwritten with the
		/// old defender's effects, the old id is removed, and Version advances whenever the ids
		/// differ.
		/// </summary>
		public void SwapDefender(EntityID oldDefenderID, EntityID newDefenderID)
		{
			if (oldDefenderID != newDefenderID)
			{
				Dictionary<EntityID, List<CombatEffectType>> newDefender;
				if (!defendEffects.TryGetValue(newDefenderID, out newDefender))
				{
					newDefender = new Dictionary<EntityID, List<CombatEffectType>>();
					defendEffects.Add(newDefenderID, newDefender);
				}

				Dictionary<EntityID, List<CombatEffectType>> oldDefender;
				if (defendEffects.TryGetValue(oldDefenderID, out oldDefender))
				{
					foreach (var kvp in oldDefender)
					{
						List<CombatEffectType> oldList;
						if (!newDefender.TryGetValue(kvp.Key, out oldList))
						{
							oldList = new List<CombatEffectType>();
							newDefender.Add(kvp.Key, oldList);
						}
						else
						{
							oldList.Clear();
						}

						foreach (var newEffectReason in kvp.Value)
						{
							oldList.Add(newEffectReason);
						}

					}
					defendEffects.Remove(oldDefenderID);
				}
				markDirty();
			}
		}

		public bool IsDefending(EntityID defenderID)
		{
			return defendEffects.ContainsKey(defenderID);
		}

		public bool IsDefendingAnyWithSpecialType(EntityID defenderID, CombatEffectType combatType)
		{
			Dictionary<EntityID, List<CombatEffectType>> defenders;
			if (defendEffects.TryGetValue(defenderID, out defenders))
			{
				foreach (var effectTypesList in defenders)
				{
					if (effectTypesList.Value.Contains(combatType))
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool IsDefendingWithSpecialType(EntityID defenderID, EntityID attackerID, CombatEffectType combatType)
		{
			Dictionary<EntityID, List<CombatEffectType>> defenders;
			List<CombatEffectType> effectTypesList;
			if (defendEffects.TryGetValue(defenderID, out defenders) && defenders.TryGetValue(attackerID, out effectTypesList))
			{
				return effectTypesList.Contains(combatType);
			}

			return false;
		}

		/// <summary>
		/// Counts the defenders that list this attacker; two or more counts as multiblocked.
		/// </summary>
		public bool IsMultiblocked(EntityID attackerID)
		{
			int blockCount = 0;
			foreach (var defendingEntity in defendEffects)
			{
				if (defendingEntity.Value.ContainsKey(attackerID))
				{
					++blockCount;
				}
			}

			return blockCount > 1;
		}

		/// <summary>
		/// A lazy iterator over the live map, so changing the attackers while enumerating throws
		/// InvalidOperationException.
		/// </summary>
		public IEnumerable<EntityID> GetAllAttackers()
		{
			foreach (var kvp in attackEffects)
			{
				yield return kvp.Key;
			}
		}

		public bool HasAttackers()
		{
			return attackEffects.Count > 0;
		}

		public bool HasDefenders()
		{
			return defendEffects.Count > 0;
		}

		/// <summary>
		/// Checks the defend side, where defenderID must be a defend key with attackerID among its
		/// attackers. The check is a linear scan of the cached pair list.
		/// </summary>
		public bool IsAttackerDefenderPair(EntityID attackerID, EntityID defenderID)
		{
			var defenderPairs = DefenderPairs;
			foreach (var pair in defenderPairs)
			{
				if (pair.Key == defenderID && pair.Value == attackerID)
				{
					return true;
				}
			}
			return false;
		}

		public void Clear()
		{
			attackEffects.Clear();
			defendEffects.Clear();
			attackerDamageDone.Clear();
			markDirty();
		}

		private void markDirty()
		{
			cachedDefenderPairs = null;
			Version++;
		}

	}
}
