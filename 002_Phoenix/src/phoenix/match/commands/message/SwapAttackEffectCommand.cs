/*
 * Message command that re-points attack effects in the shared animation match data from the old
 * attacker ID to the new one. It finishes in one step without yielding a frame.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.match.commands;
using solnerex.core.match.effects;

namespace phoenix.match.commands.message {
    public class SwapAttackEffectCommand : Command {
        readonly SwapAttackerEffect effect;

        [MessageCommandConstructor]
        public SwapAttackEffectCommand(SwapAttackerEffect effect) {
            this.effect = effect;
        }

        protected override IEnumerator execute() {
            var data = AnimationMatchData.Find();
            data.AttackEffects.SwapAttacker(effect.OldAttackerID, effect.NewAttackerID);
            yield break;
        }
    }
}
