using System.Collections;
using System.Linq;
using solnerex.core.commands;
using solnerex.core.match.commands;
using phoenix.match.messages.effects;

namespace phoenix.match.commands.message.stack
{
    /// A spell or ability goes on the stack: the animated match holds its entry, and its effects show.
    public class PushStackDisplay : Command
    {
        private readonly PhoenixPushStackDisplay message;

        [MessageCommandConstructor]
        public PushStackDisplay(PhoenixPushStackDisplay message)
        {
            this.message = message;
        }

        /// <summary>
        /// Each target adds its own entity list, so the array holds one entry per target. The
        /// returned enumerator is the push effect's, so this command lasts as long as that effect.
        /// </summary>
        protected override IEnumerator execute()
        {
            var entry = AnimationMatchData.Find().StackEffects.PushStack(message.Key, message.EntityID, message.Targets.Select(x => x.EntityList).ToArray(), message.Effects, message.SoundEffects);
            return phoenix.animation.StackEffectManager.Find().PushEffect(entry);
        }
    }
}
