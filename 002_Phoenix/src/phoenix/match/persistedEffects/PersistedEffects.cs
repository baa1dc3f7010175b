/*
 * Owns the spawned persisted-effect instances and moves each one onto its card on every update.
 * Add loads a prefab from Resources under the PersistedEffects folder, parents a new instance
 * under this object and records it with its entity and name. Remove finds the first record
 * matching entity and name and calls SelfDestruct on its instance. The record stays in the list
 * until removeStale in updateCards sees its instance compare equal to null; after that it is no
 * longer positioned.
 */
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace phoenix.match.persistedEffects
{
    public sealed class PersistedEffects : RenderRequester
    {
        /// <summary>
        /// Resources subfolder: an effect named X is loaded from the path PersistedEffects/X.
        /// </summary>
        private const string PrefabFolder = "PersistedEffects";

        private readonly List<PersistedEffectsInfo> renderers = new List<PersistedEffectsInfo>();

        #region API
        public void Add(DataComposition entity, string effectName)
        {
            // Null or empty names throw, so an EffectRegistryElement left with its default empty
            // effectName fails here.
            if (string.IsNullOrEmpty(effectName))
            {
                throw new ArgumentNullException("effectName", "Cannot add a persisted effect with a null or empty name.");
            }

            PersistedEffect prefab = Resources.Load<PersistedEffect>(PrefabFolder + "/" + effectName);
            // A missing prefab only logs a warning and records nothing, so a later Remove for the
            // same name logs its own warning instead of finding a record.
            if (prefab == null)
            {
                Debug.LogWarningFormat("Attempted to spawn a persisted effect named {0}, but it was not found in {1}.",
                    effectName, Path.Combine("Resources", PrefabFolder));
                return;
            }

            PersistedEffect instance = GameObjectUtil.Instantiate(prefab, transform);
            var newRenderer = new PersistedEffectsInfo(entity, instance, effectName);
            // No duplicate check is made here; EffectConditionAsserter tracks which pairs it has
            // already added.
            renderers.Add(newRenderer);
        }

        public void Remove(DataComposition entity, string effectName)
        {
            if (string.IsNullOrEmpty(effectName))
            {
                throw new ArgumentNullException("effectName", "Cannot remove a persisted effect with a null or empty name.");
            }

            PersistedEffectsInfo info = null;
            foreach (var renderer in renderers)
            {
                // Matches on both entity and name and stops at the first hit, so each call removes
                // one instance even if several were added.
                if (renderer.Entity == entity && renderer.EffectName == effectName)
                {
                    info = renderer;
                    break;
                }
            }

            if (info == null)
            {
                Debug.LogWarningFormat("Cannot remove null info for {0}.", effectName);
                return;
            }

            // The record is left in renderers; removeStale drops it once EffectInstance compares
            // equal to null.
            if (info.EffectInstance != null)
            {
                info.EffectInstance.SelfDestruct();
            }
        }

        #endregion API

        public sealed class PersistedEffectsInfo
        {
            public readonly DataComposition Entity;
            public readonly string EffectName;
            public readonly PersistedEffect EffectInstance;

            public PersistedEffectsInfo(DataComposition entity, PersistedEffect instance, string effectName)
            {
                Entity = entity;
                EffectName = effectName;
                EffectInstance = instance;
            }
        }

        public override int Layer
        {
            get
            {
                return 256;
            }
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            // Pruning first means the loop below never reads transform from an instance that
            // compares equal to null.
            removeStale();
            foreach (var info in renderers)
            {
                VisibilityConfiguration configuration;
                // Effects whose entity is absent from this update keep their last transform.
                if (cards.TryGetValue(info.Entity, out configuration))
                {
                    configuration.Transform.ApplyToTransform(info.EffectInstance.transform);
                }
            }
        }

        void removeStale()
        {
            // Iterates backwards so that RemoveAt does not shift the indices still to be visited.
            for (int i = renderers.Count - 1; i >= 0; i--)
            {
                PersistedEffectsInfo info = renderers[i];
                if (info == null || info.EffectInstance == null)
                {
                    renderers.RemoveAt(i);
                }
            }
        }
    }
}
