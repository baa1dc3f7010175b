/*
 * Removes a stack entry from the animation data and plays its removal animation. When
 * ForceTerminate is set, taken from the message's EffectFizzled flag, it ends the effect at once
 * instead. An unknown key does nothing.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.match.commands;
using phoenix.match.messages.effects;
using phoenix.ids;
using UnityEngine;

namespace phoenix.match.commands.message.stack
{
    public class RemoveStackDisplay : Command
    {
        public readonly StackID StackKey;
        public readonly bool ForceTerminate;

        [MessageCommandConstructor]
        public RemoveStackDisplay(PhoenixRemoveStackDisplay msg) : this(msg.Key, msg.EffectFizzled) {}
        public RemoveStackDisplay(StackID stackKey, bool forceTerminate) {
            this.StackKey = stackKey;
            this.ForceTerminate = forceTerminate;
        }

        protected override IEnumerator execute() {
            var stack = AnimationMatchData.Find().StackEffects;

            if(stack.HasStackEntry(StackKey)) {
                // The entry is fetched before removal so the effect manager still receives it
                // after the data no longer holds it.
                var entry = stack.GetStackEntry(StackKey);
                stack.RemoveStack(StackKey);

                var stackEffects = phoenix.animation.StackEffectManager.Find();

                // if we are asked to terminate we do that rather than normally remove
                if (ForceTerminate) {
                    // Termination is a single call, so the command ends without yielding.
                    stackEffects.TerminateEffect(entry);
                    yield break;
                }

                var remove = stackEffects.RemoveEffect(entry);
                while(remove.MoveNext()) {
                    yield return remove.Current;
                }
            }
        }
    }
}
