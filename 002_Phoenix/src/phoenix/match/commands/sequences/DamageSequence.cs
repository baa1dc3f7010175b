/*
 * Plays one damage event from a server command sequence. The constructor picks out the first
 * damage effect command and the IDs of entities that the sequence marks as dying. Execution shows
 * the hit: it reports it, plays mock deaths, shows damage numbers, shakes the camera and spawns an
 * effect prefab. It then runs each child command, and nested damage, death and healing sequences
 * are handed to the executor. FightSequence may prune DyingEntityIDs before execution, so that
 * each death is shown only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.match.animation;
using phoenix.match.animation.effects;
using phoenix.match.commands.message;
using phoenix.match.commands.message.entities;
using phoenix.match.commands.message.effects;
using phoenix.match.commands.sequences.effects;
using phoenix.util;
using phoenix.animation;
using phoenix.data;
using phoenix.projects.phoenix.animation;
namespace phoenix.match.commands.sequences
{
	public sealed class DamageSequence : ContextSequenceCommand, ISuppressableCommand
	{
		private readonly DamageEffectCommand damageCommand;
		/// <summary>
		/// Created only when a damage command was found, otherwise it stays null. It holds entity
		/// IDs in sequence order.
		/// </summary>
		public readonly List<EntityID> DyingEntityIDs;
		public bool Suppressed
		{
			get;
			set;
		}

		/// <summary>
		/// This is null when the sequence holds no damage command, so callers must check it before
		/// reading damage fields.
		/// </summary>
		public phoenix.match.messages.effects.DamageEffect Damage
		{
			get
			{
				return (damageCommand == null) ? null : damageCommand.Effect;
			}
		}

		[SequenceCommandConstructor("Damage")]
		public DamageSequence(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
		{
			// The field takes each cast in turn and the loop stops at the first match. If nothing
			// matches, the last cast leaves it null.
			for (int i = 0; i < this.sequence.Count; i++)
			{
				this.damageCommand = (this.sequence[i] as DamageEffectCommand);
				if (this.damageCommand != null)
				{
					break;
				}
			}
			if (this.damageCommand != null)
			{
				this.DyingEntityIDs = new List<EntityID>();
				for (int j = 0; j < this.sequence.Count; j++)
				{
					ModifyAttribute modifyAttribute = this.sequence[j] as ModifyAttribute;
					// A dying entity is recognised by a ModifyAttribute whose attribute is the
					// death-info attribute (see AttributeUtil.IsDeathInfo).
					if (modifyAttribute != null && modifyAttribute.IsDeathInfo())
					{
						this.DyingEntityIDs.Add(modifyAttribute.EntityID);
					}
				}
			}
		}

		protected override IEnumerator executeSequence()
		{
			// Without a damage command nothing visual is shown, but every child is still stepped
			// in order, so the sequence still finishes.
			if (this.damageCommand == null)
			{
				Debug.LogWarning("damage not found, halting sequence");
				int i = 0;
				while (i < this.sequence.Count)
				{
					Command sequenceCommand = this.sequence[i];
					while (sequenceCommand.MoveNext())
					{
						yield return sequenceCommand.Current;
					}
					i++;
				}
				yield break;
			}
			RendererManager renderers = Finder.FindOrThrow<RendererManager>();
			AnimationMatchData match = Finder.FindOrThrow<AnimationMatchData>();
			DamageEffects effects = Finder.FindOrThrow<DamageEffects>();
			foreach (Command command in this.sequence)
			{
				// Visuals run once, at the damage command, and only when not suppressed. The
				// damage command itself is still stepped further down, after these effects.
				if (command is DamageEffectCommand && !this.Suppressed)
				{
					int damageDealt = this.Damage.DamageDealt;
					Dictionary<solnerex.core.data.composition.DataComposition, VisibilityConfiguration> cards = renderers.GetCards(EditorCards.Animation);
					EntityComponent entity = match.Entities.All[this.Damage.EntityID];
					CardEffectRegistrar.Get().ReportHit(this.Damage.EntityID, damageDealt);
					// Mock deaths are shown only for dying non-player entities; avatars never get
					// one here.
					foreach (EntityID entityID in this.DyingEntityIDs)
					{
						EntityComponent entity2 = match.Entities[entityID];
						if (!entity2.IsPlayer())
						{
							CommandUtil.Execute(new MockDeath(entity2));
						}
					}
					// Non-player entities always show their damage, while avatars show it only
					// when it is non-zero. For example, an avatar hit for 0 shows nothing, and a
					// unit hit for 0 still does.
					if (!entity.IsPlayer() || (entity.IsPlayer() && damageDealt != 0))
					{
						effects.PlayDamage(entity, damageDealt);
					}
					CameraShakeAnim component = Camera.main.GetComponent<CameraShakeAnim>();
					// flag marks an entity that is defending in the current attack; flag2 marks an
					// avatar that took positive damage. The avatar shake takes priority over the
					// unit shake.
					bool flag = match.AttackEffects.IsDefending(entity.EntityID);
					bool flag2 = entity.IsPlayer() && damageDealt > 0;
					if (flag2)
					{
						component.PerformAvatarDamagedShake(damageDealt);
					}
					else if (flag)
					{
						component.PerformNonAvatarEntityDamagedShake(damageDealt);
					}
					// The hit effect is spawned under the same two conditions as the shakes,
					// placed using the entity's visibility configuration from the animation
					// renderer set.
					if (flag || flag2)
					{
						EffectManager.Get().CreateEffect(entity, DamageSequence.getDamageEffect(match, entity), cards[entity], true, true);
					}
				}
				ISuppressableCommand suppressableCommand = command as ISuppressableCommand;
				if (suppressableCommand != null)
				{
					// Suppression is pushed down so that nested suppressable commands show nothing
					// when this sequence is suppressed.
					suppressableCommand.Suppressed = this.Suppressed;
				}
				// Nested damage, death and healing sequences run through the executor instead of
				// being stepped inline, so this loop does not wait for them.
				if (command is DamageSequence || command is Death || command is HealingSequence)
				{
					CommandUtil.Execute(command);
				}
				else
				{
					while (command.MoveNext())
					{
						yield return command.Current;
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Avatar effects are chosen by which player the avatar belongs to. Every other entity uses
		/// a unit effect chosen by whether player 1 controls it, and anything not controlled by
		/// player 1 falls to the player 2 prefab.
		/// </summary>
		private static GameObject getDamageEffect(AnimationMatchData match, EntityComponent entity)
		{
			GameObject result;
			if (match.Entities.Player1.Player == entity)
			{
				result = EffectLookup.Get().GetEffectPrefab("AvatarDamagedPlayer1");
			}
			else if (match.Entities.Player2.Player == entity)
			{
				result = EffectLookup.Get().GetEffectPrefab("AvatarDamagedPlayer2");
			}
			else if (EntityUtil.ControlledByPlayer1(entity, match))
			{
				result = EffectLookup.Get().GetEffectPrefab("UnitDamagedPlayer1");
			}
			else
			{
				result = EffectLookup.Get().GetEffectPrefab("UnitDamagedPlayer2");
			}
			return result;
		}
	}
}
