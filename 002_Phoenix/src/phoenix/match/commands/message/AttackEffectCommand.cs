/*
 * Starts the attack visuals for an attacker and a defender, and adds a special combat effect when
 * the message maps to a combat effect type.
 */
using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.commands;
using System.Collections;
using UnityEngine;
using solnerex.core.commands;
using phoenix.match.messages.effects;
using solnerex.core.match.effects;

namespace phoenix.match.commands.message
{
    public class AttackEffectCommand : Command
    {
        private readonly AttackEffect effect;

        [MessageCommandConstructor]
        public AttackEffectCommand(AttackEffect effect)
        {
            this.effect = effect;
        }

        protected override IEnumerator execute()
        {
            AnimationMatchData match;
            // Waits frame by frame until the match animation data can be found.
            while (!Finder.TryFind(out match))
                yield return null;

            match.AttackEffects.BeginAttack(effect.AttackerID, effect.DefenderID);

            var combatType = effect.GetCombatEffectType();
            if(combatType.HasValue)
            {
                match.AttackEffects.BeginSpecialAttackEffect(effect.AttackerID, effect.DefenderID, combatType.Value);
            }

            // Yields one frame after starting the effects, before the command completes.
            yield return null;
        }
    }
}
