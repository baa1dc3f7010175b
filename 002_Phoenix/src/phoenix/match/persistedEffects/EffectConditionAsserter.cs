/*
 * Keeps persisted effects in step with the cards that a render pass reports. Each updateCards call
 * first tests every card whose entity is introduced against each child EffectRegistryElement. For
 * each entity-condition pair that newly holds, it asks PersistedEffects to add the effect. It then
 * walks the pairs it already tracks and asks PersistedEffects to remove those whose card vanished,
 * became hidden under a visible-only condition, or no longer meets its condition. The existing set
 * is the only record of what has been added, so a tracked pair gets one Add when it enters and one
 * Remove when it leaves.
 */
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using JetBrains.Annotations;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.match.persistedEffects.conditions;
using phoenix.renderer.configData;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace phoenix.match.persistedEffects
{
    public sealed class EffectConditionAsserter : RenderRequester
    {
        /// <summary>
        /// Resolved in start, and called for every pair that enters or leaves existing.
        /// </summary>
        private PersistedEffects effects;
        /// <summary>
        /// Collected from the children on each enable, so re-enabling the asserter picks up child
        /// conditions that were added or removed; OnEnable throws InvalidOperationException when
        /// none exist.
        /// </summary>
        private EffectRegistryElement[] conditions;

        [SerializeField]
        MatchCardLayer layer = MatchCardLayer.ClickAndDrag;

        [SerializeField]
        bool logging;

        /// <summary>
        /// Scratch list that searchForConditionsMet fills and applyFoundConditions empties within
        /// the same update.
        /// </summary>
        readonly List<EffectEntry> found = new List<EffectEntry>();
        /// <summary>
        /// Pairs currently added to PersistedEffects, identified by the same Entity and Condition
        /// references.
        /// </summary>
        readonly HashSet<EffectEntry> existing = new HashSet<EffectEntry>();
        /// <summary>
        /// Staging set for removeStale: entries are gathered here first because removing from
        /// existing while enumerating it would throw InvalidOperationException.
        /// </summary>
        readonly HashSet<EffectEntry> removing = new HashSet<EffectEntry>();

        protected override void start()
        {
            base.start();
            Finder.TryFind(out effects);
        }

        void OnEnable()
        {
            conditions = GetComponentsInChildren<EffectRegistryElement>();
            if (conditions.Length == 0)
            {
                throw new InvalidOperationException("No effect conditions found.");
            }
        }

        public override int Layer
        {
            get
            {
                return (int)this.layer;
            }
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            // Adding runs before removing, so a pair added in this update is checked again by
            // removeStale against the same cards.
            findNewAndExistingConditions(cards);
            removeStale(cards);
        }

        void findNewAndExistingConditions(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            searchForConditionsMet(cards);
            applyFoundConditions();
        }

        void applyFoundConditions()
        {
            foreach (var entry in found)
            {
                // A pair counts as present when existing holds one with the same Entity and
                // Condition; only then is effects.Add skipped, so a condition that holds on
                // consecutive updates spawns its effect once.
                bool found = false;
                foreach (var item in existing)
                {
                    if (item.Entity == entry.Entity && item.Condition == entry.Condition)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    existing.Add(entry);
                    effects.Add(entry.Entity, entry.Condition.EffectName);
                    if (logging)
                    {
                        log(true, entry.Entity, entry.Condition.EffectName);
                    }
                }
            }
            // Clearing here leaves found empty between updates, so the next search starts fresh.
            found.Clear();
        }

        void searchForConditionsMet(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            foreach (var kvp in cards)
            {
                EntityComponent entity;
                // Cards without an EntityComponent, or whose entity is not yet Introduced, get no
                // new effects; removeStale does not check Introduced.
                if (!kvp.Key.TryGetOne(out entity) || !entity.Introduced)
                {
                    continue;
                }

                // This cast, like the one in removeStale, throws InvalidCastException for any
                // configuration that is not a PhoenixMatchConfiguration.
                PhoenixMatchConfiguration config = (PhoenixMatchConfiguration)kvp.Value;
                for (int i = 0; i < conditions.Length; i++)
                {
                    EffectRegistryElement condition = conditions[i];
                    // Visible-only conditions are skipped for hidden cards before Applies runs,
                    // mirroring the first test in removeStale.
                    if (!config.Show && condition.OnlyOnVisible)
                    {
                        continue;
                    }

                    if (condition.Applies(entity, config))
                    {
                        EffectEntry entry = new EffectEntry(entity, condition);
                        found.Add(entry);
                    }
                }
            }
        }

        void removeStale(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            foreach (var entry in existing)
            {
                VisibilityConfiguration configuration;
                // A tracked entity that is missing from this update's cards loses its effect.
                if (!cards.TryGetValue(entry.Entity, out configuration))
                {
                    removing.Add(entry);
                    continue;
                }

                if ((!configuration.Show && entry.Condition.OnlyOnVisible) //Will no longer be on the battlefield
                    || !entry.Condition.Applies(entry.Entity, (PhoenixMatchConfiguration)configuration))
                {
                    removing.Add(entry);
                }
            }

            foreach (var entry in removing)
            {
                existing.Remove(entry);
                effects.Remove(entry.Entity, entry.Condition.EffectName);
                if (logging)
                {
                    log(false, entry.Entity, entry.Condition.EffectName);
                }
            }

            removing.Clear();
        }

        /// <summary>
        /// Calls to log, including the evaluation of their arguments, are compiled out unless
        /// UNITY_EDITOR is defined, so the logging field only has an effect in editor builds.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        static void log(bool isAdd, EntityComponent entity, string effectName)
        {
            string name = entity.GetOne<NameLookup>().Name;
            UnityEngine.Debug.Log(string.Format("** Persisted: {0} {1} : {2}.",
                isAdd ? "Adding" : "Removing",
                effectName,
                name));
        }
    }

    /// <summary>
    /// Pairs an entity with a registry element as the key of one tracked effect. Equals compares
    /// both fields with ==, while CompareTo orders by the entity's EntityID alone. Two entries for
    /// the same entity with different conditions therefore compare as 0 yet are not equal.
    /// </summary>
    internal struct EffectEntry : IComparable<EffectEntry>, IEquatable<EffectEntry>
    {
        public readonly EntityComponent Entity;
        public readonly EffectRegistryElement Condition;

        public EffectEntry(EntityComponent entity, EffectRegistryElement condition)
        {
            Entity = entity;
            Condition = condition;
        }

        public int CompareTo(EffectEntry other)
        {
            return Entity.EntityID.CompareTo(other.Entity.EntityID);
        }

        public bool Equals(EffectEntry other)
        {
            return this.Entity == other.Entity && this.Condition == other.Condition;
        }
    }
}
