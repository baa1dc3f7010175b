/*
 * Ends the attack visuals named by a message without holding up the command that carries it.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.effects;
using phoenix.match.messages.effects;
using System.Collections;

namespace phoenix.match.commands.message
{
    public class ClearAttackEffectCommand : Command
    {
        private readonly ClearAttackEffect effect;

        [MessageCommandConstructor]
        public ClearAttackEffectCommand(ClearAttackEffect effect)
        {
            this.effect = effect;
        }

        protected override IEnumerator execute()
        {
            // Runs the clearing as a separate routine and returns at once, so later commands can
            // proceed while it waits.
            CommandUtil.Execute(clearWithDelay());
            yield break;
        }

        private IEnumerator clearWithDelay()
        {
            // Delay this for one frame just to make sure the effects last a frame.
            yield return null;

            var attackEffects = Finder.FindOrThrow<AnimationMatchData>().AttackEffects;
            var combatEffectType = effect.GetCombatEffectType();

            if (combatEffectType.HasValue)
            {
                // A special effect is cleared only after the attacker stops attacking; plain
                // attack effects are cleared right after the one-frame delay.
                while (attackEffects.IsAttacking(effect.AttackerID))
                    yield return null;

                attackEffects.ClearSpecialAttackEffect(effect.AttackerID, combatEffectType.Value);
            }
            else
            {
                attackEffects.ClearAttackEffects(effect.AttackerID);
            }
        }
    }
}
