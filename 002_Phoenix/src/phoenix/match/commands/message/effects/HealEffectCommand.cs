/*
 * Plays the heal animation for one entity when a heal effect message arrives. The constructor
 * keeps the HealEffect, and execute looks up the target entity among the animation data's entities
 * and passes it, with the heal amount, to the damage effects player.
 */
using System.Collections;

using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.commands;

using phoenix.match.animation.effects;
using phoenix.match.messages.effects;
using phoenix.match.commands.sequences;

namespace phoenix.match.commands.message.effects
{
	public class HealEffectCommand : Command, ISuppressableCommand
	{
		private readonly HealEffect effect;

		[MessageCommandConstructor]
		public HealEffectCommand(HealEffect effect)
		{
			this.effect = effect;
		}

		public bool Suppressed { get; set; }

		protected override IEnumerator execute()
		{
			// This check comes before both FindOrThrow calls, so a suppressed heal never needs
			// those lookups to succeed.
			if (Suppressed) { yield break; }

			AnimationMatchData animationMatchData = solnerex.core.Finder.FindOrThrow<AnimationMatchData>();
			DamageEffects damageEffects = solnerex.core.Finder.FindOrThrow<DamageEffects>();

			EntityComponent entity;
			// If the target is not among the known entities, the coroutine ends quietly instead of
			// throwing, and no heal is played.
			if (!animationMatchData.Entities.All.TryGetValue(effect.Target, out entity)) { yield break; }

			damageEffects.PlayHeal(entity, effect.Amount);
		}
	}
}
