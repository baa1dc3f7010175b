using System.Collections.Generic;
using System.Linq;
using phoenix.data.audio;
using phoenix.ids;
using phoenix.match.messages.effects;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match.targeting.stack
{
    /// The abilities on the match's stack, in the order they were pushed, by their stack key.
    public class StackEffects
    {
        private readonly List<StackEntry> entries = new List<StackEntry>();

        /// Pushes an ability on the stack; pushing a key already there (a replayed clip) replaces its entry in place.
        public StackEntry PushStack(StackID key, EntityID source, EntityID[][] targets, AbilityStackEffects[] effects, AbilitySoundFXValues[] soundEffects)
        {
            var entry = new StackEntry(key, source, targets, effects, soundEffects);
            var index = entries.FindIndex(e => e.Key == key);
            if (index >= 0)
            {
                entries[index] = entry;
            }
            else
            {
                entries.Add(entry);
            }
            return entry;
        }

        public void RemoveStack(StackID key)
        {
            if (entries.RemoveAll(e => e.Key == key) == 0)
            {
                Debug.LogWarningFormat("No stack entry {0} to remove.", key);
            }
        }

        /// Changes the source, targets and effects of an ability on the stack; its sounds stay.
        public void ModifyStack(StackID key, EntityID source, EntityID[][] targets, AbilityStackEffects[] effects)
        {
            var entry = GetStackEntry(key);
            if (entry == null)
            {
                Debug.LogWarningFormat("No stack entry {0} to modify.", key);
                return;
            }
            entry.Source = source;
            entry.Targets = targets;
            entry.Effects = effects;
        }

        public int GetStackCount()
        {
            return entries.Count;
        }

        public bool HasStackEntry(StackID key)
        {
            return GetStackEntry(key) != null;
        }

        public StackEntry GetStackEntry(StackID key)
        {
            return entries.FirstOrDefault(e => e.Key == key);
        }

        /// Adds the source entity of each ability on the stack.
        public void GetSources(ICollection<EntityID> sources)
        {
            foreach (var entry in entries)
            {
                sources.Add(entry.Source);
            }
        }

        /// Makes this stack a copy of the other (after a replay); returns the entries pushed.
        public IEnumerable<StackEntry> InitializeFrom(StackEffects other)
        {
            RemoveAll();
            return other.entries.Select(e => PushStack(e.Key, e.Source, e.Targets, e.Effects, e.SoundEffects)).ToList();
        }

        /// Adds the source of each ability on the stack that targets the entity.
        public void GetTargetingEntities(EntityID entity, List<EntityID> targetingEntities)
        {
            foreach (var entry in entries)
            {
                if (entry.Targets != null && entry.Targets.Any(targets => targets != null && targets.Contains(entity)))
                {
                    targetingEntities.Add(entry.Source);
                }
            }
        }

        /// Adds the sources of the abilities targeting the entity, then those targeting these sources, and so on.
        public void GetTargetingEntitiesRecursive(EntityID entity, List<EntityID> targetingEntities)
        {
            var start = targetingEntities.Count;
            GetTargetingEntities(entity, targetingEntities);
            for (var i = start; i < targetingEntities.Count; i++)
            {
                foreach (var entry in entries)
                {
                    if (entry.Targets != null && !targetingEntities.Contains(entry.Source)
                        && entry.Targets.Any(targets => targets != null && targets.Contains(targetingEntities[i])))
                    {
                        targetingEntities.Add(entry.Source);
                    }
                }
            }
        }

        /// Adds the source of each ability on the stack that targets nothing.
        public void GetTargetlessStackEntries(List<EntityID> targetless)
        {
            foreach (var entry in entries)
            {
                if (entry.Targets == null || entry.Targets.All(targets => targets == null || targets.Length == 0))
                {
                    targetless.Add(entry.Source);
                }
            }
        }

        public void RemoveAll()
        {
            entries.Clear();
        }
    }
}
