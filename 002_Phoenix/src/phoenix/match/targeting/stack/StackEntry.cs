using phoenix.data.audio;
using phoenix.ids;
using phoenix.match.messages.effects;
using solnerex.core.match;

namespace phoenix.match.targeting.stack
{
    /// An ability waiting on the stack: its source, the entities of each of its targets and the effects shown for each.
    public class StackEntry
    {
        public StackEntry(StackID key, EntityID source, EntityID[][] targets, AbilityStackEffects[] effects, AbilitySoundFXValues[] soundEffects)
        {
            Key = key;
            Source = source;
            Targets = targets;
            Effects = effects;
            SoundEffects = soundEffects;
        }

        public StackID Key { get; private set; }

        public EntityID Source { get; internal set; }

        public EntityID[][] Targets { get; internal set; }

        public AbilityStackEffects[] Effects { get; internal set; }

        public AbilitySoundFXValues[] SoundEffects { get; private set; }
    }
}
