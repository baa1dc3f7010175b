/*
 * Plays the death presentation for a given entity. burnOut asks EffectLookup for the entity's
 * death effect instances, passing GetCards(96). It then tells the DeathPredictor the entity will
 * die and plays the death sound from the entity's SoundPack. The command finishes only when no
 * effect instance is blocking.
 */
using System.Collections;
using phoenix.animation.commands;
using phoenix.animation;
using phoenix.eventTriggers.clientTriggers;
using phoenix.match.animation;
using phoenix.match.commands.message.entities;
using phoenix.match.data;
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using Command = solnerex.core.commands.Command;
using solnerex.core.rendererManagement.configData;
using phoenix.match.messages;
using phoenix.match.messages.effects;
using phoenix.util;
using System.Collections.Generic;
using solnerex.core.eventTriggers;
using phoenix.audio;
using solnerex.core.eventTriggers.clientTriggers;

namespace phoenix.match.commands.sequences
{
    public sealed class MockDeath : Command
	{
		/// <summary>
		/// Readonly and public, so callers can see which entity this command is playing out.
		/// </summary>
		public readonly EntityComponent DeadEntity;

		public MockDeath(EntityComponent dyingEntity)
		{
			DeadEntity = dyingEntity;
		}

		protected override IEnumerator execute()
		{
			var deathAnimation = burnOut(DeadEntity);
			while (deathAnimation.MoveNext())
				yield return deathAnimation.Current;
		}

		private IEnumerator burnOut(EntityComponent entity)
		{
			var renderers = Finder.FindOrThrow<RendererManager>();
			var initial = renderers.GetCards(96);
			var deathEffectInstances = EffectLookup.Get().DeathEffectsForEntity(entity, initial);

			Finder.FindOrThrow<DeathPredictor>().PredictDeath(entity);

			((DataComponent)entity).GetOne<SoundPack>().PlayDeathSound();

			for (int i = 0; i < deathEffectInstances.Count; i++)
			{
				var deathEffect = deathEffectInstances[i];
				// Each instance is waited on until it stops blocking, in list order. Any instance
				// still blocking keeps the whole command running.
				while (deathEffect.Blocking)
				{
					yield return null;
				}
			}
		}
    }
}
