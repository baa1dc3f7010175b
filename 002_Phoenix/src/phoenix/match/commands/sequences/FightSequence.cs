/*
 * Animates one combat exchange between attackers and defenders. The children are split into
 * leading commands, which are played first, and the damage sequences, which are kept for the
 * fight. Dying-entity lists are deduplicated, and the damages are paired so that each attack is
 * matched with any counter-damage. For each pair, the attacker may lift, then moves in along a
 * path chosen by direction and damage size. Both damages are executed, and the attacker moves back
 * out. Blocking starts true and is cleared once the attacker's damage lands, unless the attacker
 * is multiblocked. FightPhaseSequence uses it to start the next fight. The combat position manager
 * holds targets during the move and is cleared if the sequence is interrupted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.animation.paths;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;
using solnerex.core.match.selection;
using phoenix.match;
using phoenix.match.animation;
using phoenix.enums;
using phoenix.animation;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.match.delorean;

namespace phoenix.match.commands.sequences
{
	public sealed class FightSequence : ContextSequenceCommand
	{
		/// <summary>
		/// Attacker is the damage the attacking entity deals to its target. Defender is the damage
		/// that target deals back to the attacker, or null if there is none.
		/// </summary>
		private struct AttackerPair
		{
			public readonly DamageSequence Attacker;

			public readonly DamageSequence Defender;

			public AttackerPair(DamageSequence attacker, DamageSequence defender)
			{
				this.Attacker = attacker;
				this.Defender = defender;
			}
		}

		/// <summary>
		/// Where the defender lies relative to the attacker's facing, as computed in
		/// calculateDirection.
		/// </summary>
		private enum Direction
		{
			Left,
			Right,
			Middle
		}

		/// <summary>
		/// Used as +15 degrees for Right; the Left test uses the literal -15, so both sides have
		/// the same width.
		/// </summary>
		private const float AttackAngleThreshold = 15f;

		private readonly CardAnimations animations;

		/// <summary>
		/// Set only when executeSequence starts, so getControllingPlayer and the methods that use
		/// it depend on execution having begun.
		/// </summary>
		private AnimationMatchData match;

		private readonly CombatPositionManager positionManager;

		private readonly Selection selection;

		private readonly SelectionTimeline selectionTimeline;

		/// <summary>
		/// True from construction until the attacker's damage has landed (when not multiblocked),
		/// or until the whole sequence ends.
		/// </summary>
		public bool Blocking
		{
			get;
			private set;
		}

		[SequenceCommandConstructor("FightSequence")]
		public FightSequence(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
		{
			this.Blocking = true;
			this.animations = CardAnimations.Get();
			this.positionManager = Finder.FindOrThrow<CombatPositionManager>();
			this.selection = Finder.FindOrThrow<Selection>();
			this.selectionTimeline = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline();
		}

		protected override IEnumerator executeSequence()
		{
			// Non-damage commands are stepped here only until the first damage sequence is seen.
			// Later ones are left for the final loop.
			List<DamageSequence> damages = new List<DamageSequence>();
			int i = 0;
			while (i < this.sequence.Count)
			{
				Command command = this.sequence[i];
				DamageSequence damage = command as DamageSequence;
				if (damage != null)
				{
					damages.Add(damage);
				}
				else if (damages.Count == 0)
				{
					while (command.MoveNext())
					{
						yield return command.Current;
					}
				}
				i++;
			}
			this.match = AnimationMatchData.Find();
			RendererManager manager = Finder.FindOrThrow<RendererManager>();
			// A fixed quarter-second pause after the leading commands, before any attack motion
			// starts.
			yield return new WaitForSeconds(0.25f);
			Dictionary<EntityID, DamageSequence> dyingSequence = new Dictionary<EntityID, DamageSequence>();
			foreach (DamageSequence damageSequence in damages)
			{
				if (damageSequence.DyingEntityIDs.Count > 0)
				{
					// The list is walked backwards so that RemoveAt(j) does not shift entries that
					// are still to be visited.
					for (int j = damageSequence.DyingEntityIDs.Count - 1; j >= 0; j--)
					{
						EntityID dyingEntityID = damageSequence.DyingEntityIDs[j];
						// An entity that is the source of a pending damage-breakdown choice is
						// dropped, so its death is not shown yet.
						if (this.isEntitySourceForDamageAssignmentChoice(dyingEntityID))
						{
							damageSequence.DyingEntityIDs.RemoveAt(j);
						}
						else
						{
							DamageSequence damageSequence2;
							// The latest damage sequence that lists an entity takes ownership of
							// it. For example, if A and B both list X, X is removed from A and
							// kept in B, so the mock death plays once, with B.
							if (dyingSequence.TryGetValue(dyingEntityID, out damageSequence2))
							{
								damageSequence2.DyingEntityIDs.Remove(dyingEntityID);
							}
							dyingSequence[dyingEntityID] = damageSequence;
						}
					}
				}
			}
			// extractPairs removes entries from damages as it yields them, so this loop consumes
			// the list lazily.
			IEnumerable<FightSequence.AttackerPair> pairs = extractPairs(damages);
			using (IEnumerator<FightSequence.AttackerPair> enumerator2 = pairs.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					FightSequence.AttackerPair pair = enumerator2.Current;
					EntityComponent attackingEntity = this.match.Entities.All[pair.Attacker.Damage.DamageSource];
					EntityComponent defendingEntity = this.match.Entities.All[pair.Attacker.Damage.EntityID];
					Dictionary<solnerex.core.data.composition.DataComposition, VisibilityConfiguration> initial = manager.GetCards(EditorCards.Board);
					// Both transforms come from the board renderer set, so both entities must be
					// present there.
					GlobalTransform attackerTrans = initial[this.match.Entities.All[attackingEntity.EntityID]].Transform;
					GlobalTransform defenderTrans = initial[this.match.Entities.All[defendingEntity.EntityID]].Transform;
					int attackerDamage = pair.Attacker.Damage.DamageDealt;
					FightSequence.Direction attackDirection = FightSequence.calculateDirection(attackerTrans, defenderTrans);
					attackingEntity.GetOne<SoundPack>().Preload();
					// A damage above the large threshold first plays a pickup motion before the
					// strike.
					if (attackerDamage > this.animations.FightAnimations.LargeThreshold)
					{
						IEnumerator preMoveIn = playPreAttackIn(attackingEntity, attackDirection);
						while(preMoveIn.MoveNext())
						{
							yield return preMoveIn.Current;
						}
					}
					IEnumerator moveIn = playAttackIn(attackingEntity, defendingEntity, attackerTrans, defenderTrans, attackerDamage, attackDirection);
					while(moveIn.MoveNext())
					{
						yield return moveIn.Current;
					}
					// The attacker is marked as having dealt damage, then the attacker's damage is
					// executed and the counter-damage after it. Both go through the executor, so
					// this loop does not wait for them.
					this.match.AttackEffects.AttackDamaged(attackingEntity.EntityID);
					CommandUtil.Execute(pair.Attacker);
					if (pair.Defender != null)
					{
						CommandUtil.Execute(pair.Defender);
					}
					// The move-out enumerator is created here but only advanced after Blocking may
					// have been cleared.
					IEnumerator moveOut = playAttackOut(attackingEntity, defendingEntity, attackerTrans, defenderTrans, attackerDamage, attackDirection);
					// A multiblocked attacker keeps Blocking set, so the phase does not move on
					// while it still has defenders to hit.
					if (!match.AttackEffects.IsMultiblocked(attackingEntity.EntityID))
					{
						Blocking = false;
					}
					while (moveOut.MoveNext())
					{
						yield return moveOut.Current;
					}
				}
			}
			// Every child is stepped in order once the pairs are done. Damage sequences were
			// already handed to the executor during pairing.
			int k = 0;
			while (k < this.sequence.Count)
			{
				Command sequenceCommand = this.sequence[k];
				while (sequenceCommand.MoveNext())
				{
					yield return sequenceCommand.Current;
				}
				k++;
			}
			this.Blocking = false;
		}

		/// <summary>
		/// Returns true only when the current choice is an entity list for the fight-phase damage
		/// breakdown prompt, and the entity forms an attacker-defender pair with one of its
		/// available selections. Any other kind of choice gives false.
		/// </summary>
		private bool isEntitySourceForDamageAssignmentChoice(EntityID entity)
		{
			IEntityListSelection entityListSelection = this.selection.CurrentChoice as IEntityListSelection;
			bool result;
			if (entityListSelection == null)
			{
				result = false;
			}
			else if (!entityListSelection.Prompt.ID.Equals("com.sylevia.phoenix.rules.states.FightPhase.DamageBreakdown"))
			{
				result = false;
			}
			else
			{
				for (int i = 0; i < entityListSelection.AvailableSelections.Count; i++)
				{
					EntityID other = entityListSelection.AvailableSelections[i];
					if (this.selectionTimeline.AttackMap.IsAttackerDefenderPair(entity, other))
					{
						result = true;
						return result;
					}
				}
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Uses the same selection as the move-in, with intro set to false. A missing animation is
		/// logged and the move is skipped. Otherwise the attacker is removed from the combat
		/// targets while it moves back.
		/// </summary>
		private IEnumerator playAttackOut(EntityComponent attackingEntity, EntityComponent defendingEntity, GlobalTransform attackerTrans, GlobalTransform defenderTrans, int absoluteDamage, FightSequence.Direction attackDirection)
		{
			PathAnimator animation = this.getInAnimation(attackingEntity, absoluteDamage, attackDirection, false);
			if (animation == null)
			{
				Debug.LogErrorFormat("Animation is null for attacker {0}, defender {1}, damage {2}, direction {3}", new object[]
				{
					attackingEntity,
					defendingEntity,
					absoluteDamage,
					attackDirection
				});
			}
			else
			{
				MotionRequester attOut = this.animations.CreateAndPlayMove(attackingEntity, null, animation);
				attOut.DisableCollider = true;
				this.positionManager.RemoveTarget(attackingEntity);
				while (attOut.MoveNext())
				{
					yield return attOut.Current;
				}
			}
			yield break;
		}

		/// <summary>
		/// Plays the large-set pickup path, has the position manager present the attacker for its
		/// side and for whether the attack is not to the right, and waits on Completed instead of
		/// stepping the motion.
		/// </summary>
		private IEnumerator playPreAttackIn(EntityComponent attackingEntity, Direction attackDirection)
		{
			Player player = getControllingPlayer(attackingEntity);
			PathAnimator animation = this.getPickup(player, attackingEntity.IsPlayer(), attackDirection);
			MotionRequester motion = this.animations.CreateAndPlayMove(attackingEntity, null, animation);
			motion.DisableCollider = true;
			this.positionManager.CombatPresent(attackingEntity, player == Player.Player1, attackDirection != FightSequence.Direction.Right);
			while (!motion.Completed)
			{
				yield return null;
			}
			yield break;
		}

		/// <summary>
		/// Only the Large set has pickups. If an avatar's set returns null, the non-avatar set for
		/// the same player and direction is used instead.
		/// </summary>
		private PathAnimator getPickup(Player player, bool isAvatar, Direction attackDirection)
		{
			PlayerCardFightAnimaitons animations = this.animations.FightAnimations.GetAnimations(player, isAvatar);
			PathAnimator result;
			switch (attackDirection)
			{
			case FightSequence.Direction.Middle:
				result = animations.Large.Middle.GetPickup();
				break;
			case FightSequence.Direction.Left:
				result = animations.Large.Left.GetPickup();
				break;
			default:
				result = animations.Large.Right.GetPickup();
				break;
			}
			if (isAvatar)
			{
				result = (result ?? this.getPickup(player, false, attackDirection));
			}
			return result;
		}

		/// <summary>
		/// Plays the attack sound and starts the move-in with the defender as the position target.
		/// A missing animation is logged and nothing plays.
		/// </summary>
		private IEnumerator playAttackIn(EntityComponent attackingEntity, EntityComponent defendingEntity, GlobalTransform attackerTrans, GlobalTransform defenderTrans, int absoluteDamage, FightSequence.Direction attackDirection)
		{
			PathAnimator animation = this.getInAnimation(attackingEntity, absoluteDamage, attackDirection, true);
			if (animation == null)
			{
				Debug.LogErrorFormat("Animation is null for attacker {0}, defender {1}, damage {2}, direction {3}", new object[]
				{
					attackingEntity,
					defendingEntity,
					absoluteDamage,
					attackDirection
				});
			}
			else
			{
				attackingEntity.GetOne<SoundPack>().PlayAttackSound();
				MotionRequester attIn = this.createAndRunAnimation(attackingEntity, defendingEntity, attackerTrans, defenderTrans, animation);
				while (attIn.MoveNext())
				{
					yield return attIn.Current;
				}
			}
			yield break;
		}

		/// <summary>
		/// Repeatedly takes the first damage that has a source as the attack. Its damaged entity is
		/// the defender, and the first later damage whose source is that defender becomes the
		/// counter. Damages with no damage data or no source are passed over. If none of the
		/// remaining damages has a source, a warning is logged and pairing ends, so any leftovers
		/// are not paired.
		/// </summary>
		private static IEnumerable<FightSequence.AttackerPair> extractPairs(List<DamageSequence> damages)
		{
			while (damages.Count > 0)
			{
				EntityID firstAttackerID = null;
				int firstAttacker = -1;
				int firstDefender = -1;
				for (int i = 0; i < damages.Count; i++)
				{
					DamageSequence damageSequence = damages[i];
					if (damageSequence.Damage != null && damageSequence.Damage.DamageSource != null)
					{
						if (firstAttacker == -1)
						{
							firstAttacker = i;
							firstAttackerID = damageSequence.Damage.EntityID;
						}
						else if (damageSequence.Damage.DamageSource == firstAttackerID)
						{
							firstDefender = i;
						}
					}
					// The scan stops as soon as a counter-damage is found, so only the first one
					// is paired.
					if (firstDefender != -1)
					{
						break;
					}
				}
				if (firstAttacker == -1)
				{
					UnityEngine.Debug.LogWarning("firstAttacker null, skipping combat pair.");
					break;
				}
				else
				{
					FightSequence.AttackerPair pair = new FightSequence.AttackerPair(damages[firstAttacker], (firstDefender != -1) ? damages[firstDefender] : null);
					if (firstDefender != -1)
					{
						// The higher index is removed first so that the lower one stays valid. For
						// example, with the attack at 0 and the counter at 2, index 2 is removed,
						// then 0.
						if (firstDefender > firstAttacker)
						{
							damages.RemoveAt(firstDefender);
							damages.RemoveAt(firstAttacker);
						}
						else
						{
							damages.RemoveAt(firstAttacker);
							damages.RemoveAt(firstDefender);
						}
					}
					else
					{
						damages.RemoveAt(firstAttacker);
					}
					yield return pair;
				}
			}
			yield break;
		}

		private PathAnimator getInAnimation(EntityComponent attackingEntity, int absoluteDamage, FightSequence.Direction direction, bool intro)
		{
			return FightSequence.getAnimation(this.animations.FightAnimations, getControllingPlayer(attackingEntity), attackingEntity.IsPlayer(), absoluteDamage, direction, intro);
		}

		/// <summary>
		/// Player1 when the entity is player 1's avatar or is controlled by player 1. Everything
		/// else counts as Player2.
		/// </summary>
		private Player getControllingPlayer(EntityComponent entity)
		{
			EntityID entityID = this.match.Entities.Player1.Player.EntityID;
			return (entityID == entity.EntityID || entityID == entity.GetOne<EntityInPlayData>().ControllingPlayer) ? Player.Player1 : Player.Player2;
		}

		/// <summary>
		/// The angle between the attacker's forward axis and the line to the defender, signed by
		/// the attacker's right axis, selects the side. Above +15 is Right, below -15 is Left, and
		/// anything in between is Middle.
		/// </summary>
		private static FightSequence.Direction calculateDirection(GlobalTransform attackerTrans, GlobalTransform defenderTrans)
		{
			Vector3 a = defenderTrans.position - attackerTrans.position;
			float num = FightSequence.calculateAttackAngle(attackerTrans.rotation * Vector3.forward, attackerTrans.rotation * Vector3.right, a);
			FightSequence.Direction result;
			if (num > AttackAngleThreshold)
			{
				result = FightSequence.Direction.Right;
			}
			else if (num < -15f)
			{
				result = FightSequence.Direction.Left;
			}
			else
			{
				result = FightSequence.Direction.Middle;
			}
			return result;
		}

		/// <summary>
		/// Starts with the small animation and upgrades to medium above MediumThreshold and to
		/// large above LargeThreshold, with the later check winning. For example, with thresholds
		/// of 3 and 6, damage 5 picks medium and damage 7 picks large. An avatar with no animation
		/// falls back once to the non-avatar set.
		/// </summary>
		private static PathAnimator getAnimation(CardFightAnimations fightAnimations, Player player, bool isAvatar, int absoluteDamage, FightSequence.Direction direction, bool intro)
		{
			PathAnimator pathAnimator = null;
			PlayerCardFightAnimaitons animations = fightAnimations.GetAnimations(player, isAvatar);
			switch (direction)
			{
			case FightSequence.Direction.Left:
				pathAnimator = animations.Small.Left.GetAnimation(intro);
				if (absoluteDamage > fightAnimations.MediumThreshold)
				{
					pathAnimator = animations.Medium.Left.GetAnimation(intro);
				}
				if (absoluteDamage > fightAnimations.LargeThreshold)
				{
					pathAnimator = animations.Large.Left.GetAnimation(intro);
				}
				break;
			case FightSequence.Direction.Right:
				pathAnimator = animations.Small.Right.GetAnimation(intro);
				if (absoluteDamage > fightAnimations.MediumThreshold)
				{
					pathAnimator = animations.Medium.Right.GetAnimation(intro);
				}
				if (absoluteDamage > fightAnimations.LargeThreshold)
				{
					pathAnimator = animations.Large.Right.GetAnimation(intro);
				}
				break;
			case FightSequence.Direction.Middle:
				pathAnimator = animations.Small.Middle.GetAnimation(intro);
				if (absoluteDamage > fightAnimations.MediumThreshold)
				{
					pathAnimator = animations.Medium.Middle.GetAnimation(intro);
				}
				if (absoluteDamage > fightAnimations.LargeThreshold)
				{
					pathAnimator = animations.Large.Middle.GetAnimation(intro);
				}
				break;
			}
			if (isAvatar)
			{
				pathAnimator = (pathAnimator ?? FightSequence.getAnimation(fightAnimations, player, false, absoluteDamage, direction, intro));
			}
			return pathAnimator;
		}

		/// <summary>
		/// Angles beyond ±90 are mirrored into that range while keeping their sign. For example,
		/// 120 becomes (120-180)*-1 = 60 and -150 becomes (-150+180)*-1 = -30, so a defender behind
		/// the attacker is treated like the matching front angle.
		/// </summary>
		private static float calculateAttackAngle(Vector3 attackerForward, Vector3 attackerRight, Vector3 direction)
		{
			float num = VectorUtil.GetSignedAngleBetweenVectors(direction, attackerForward, attackerRight);
			num *= 57.29578f;
			if (num > 90f)
			{
				num = (num - 180f) * -1f;
			}
			if (num < -90f)
			{
				num = (num + 180f) * -1f;
			}
			return num;
		}

		/// <summary>
		/// Any present pose is cleared before the attacker is targeted at the defender's position,
		/// using an offset the manager derives from both positions.
		/// </summary>
		private MotionRequester createAndRunAnimation(EntityComponent attacker, EntityComponent defender, GlobalTransform attackerTrans, GlobalTransform defenderTrans, PathAnimator anim)
		{
			MotionRequester result = this.animations.CreateAndPlayMove(attacker, null, anim);
			result.DisableCollider = true;
			this.positionManager.ClearPresent();
			UnityEngine.Vector3 vector = this.positionManager.GetOffset(defender, defenderTrans.position, attackerTrans.position);
			this.positionManager.AddTarget(attacker, defenderTrans.position, vector);
			return result;
		}

		/// <summary>
		/// Clears every combat target and present pose so that an interrupted fight leaves no cards
		/// held in position.
		/// </summary>
		protected override void interrupted()
		{
			this.positionManager.RemoveAllTargets();
			this.positionManager.ClearPresent();
		}
	}
}
