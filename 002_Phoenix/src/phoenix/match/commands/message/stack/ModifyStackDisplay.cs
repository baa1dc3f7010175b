/*
 * Message command that plays the stack effect manager's modify animation for the stack entry named
 * by the message's key. It yields each step of that animation, so the command spans as many frames
 * as the animation does. An unknown key only logs and ends.
 */
using System;
using System.Collections;
using solnerex.core.commands;
using solnerex.core.match.commands;
using phoenix.match.messages.effects;
using phoenix.ids;
using phoenix.match.targeting.stack;
using UnityEngine;

namespace phoenix.match.commands.message.stack
{
    public class ModifyStackDisplay : Command
    {
        private readonly StackID key;
        [MessageCommandConstructor]
        public ModifyStackDisplay(PhoenixModifyStackDisplay msg)
        {
            // Messages whose Targets and Effects arrays differ in length are rejected with a
            // FormatException; only the key is kept.
            if(msg.Targets.Length != msg.Effects.Length)
            {
                throw new FormatException(string.Format("Expected equal number of targets and effects, recieved {0} targets and {1} effects.", msg.Targets.Length, msg.Effects.Length));
            }
            key = msg.Key;
        }

        protected override IEnumerator execute() {
            var stack = AnimationMatchData.Find().StackEffects;
            if (stack.HasStackEntry(key)) {
                var modify = phoenix.animation.StackEffectManager.Find().ModifyEffect(stack.GetStackEntry(key));
                // Drives the manager's enumerator inline and passes each yielded value up.
                while (modify.MoveNext())
                {
                    yield return modify.Current;
                }
            } else {
                Debug.Log("ModifyStackDisplay with invalid stack key!");
            }
        }
    }
}
