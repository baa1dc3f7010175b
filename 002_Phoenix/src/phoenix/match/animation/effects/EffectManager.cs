/*
 * Instantiates effect prefabs as its own children at an entity's shown position and keeps them in
 * a list. On each render pass, tracked effects then follow their entity's card. Entries whose game
 * object was destroyed are dropped during that pass. EffectsOn lets callers such as
 * CardEffectRegistrar reach the live effects of one entity.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace phoenix.match.animation.effects
{
    /// Plays effects on the entities of the board: each is put where its entity is shown and, when asked, follows it
    /// while the effect lives.
    public class EffectManager : RenderRequester
    {
        private readonly List<EffectInstance> effects = new List<EffectInstance>();

        /// After every layer that places the cards, so that effects follow where the cards end up.
        public override int Layer { get { return 1024; } }

        public static EffectManager Get()
        {
            return Finder.FindOrThrow<EffectManager>();
        }

        public EffectObject CreateEffect(EntityComponent entity, GameObject prefab, VisibilityConfiguration configuration, bool trackPosition, bool trackRotation = false)
        {
            if (prefab == null)
            {
                Debug.LogWarningFormat("No effect to play on {0}.", entity);
                // A missing prefab returns a wrapper around null instead of throwing, and nothing
                // is added to the list.
                return new EffectObject(null);
            }
            var effect = new EffectObject((GameObject)Instantiate(prefab, transform));
            var placed = configuration.Transform;
            effect.gameObject.transform.position = placed.position;
            // Rotation is copied only when it will be tracked; otherwise the prefab's own rotation
            // stays.
            if (trackRotation)
            {
                effect.gameObject.transform.rotation = placed.rotation;
            }
            effects.Add(new EffectInstance(entity, trackPosition, trackRotation, null, effect));
            return effect;
        }

        /// The effects playing on the entity.
        public IEnumerable<EffectObject> EffectsOn(DataComposition entity)
        {
            foreach (var instance in effects)
            {
                // Effects marked Complete are skipped even while their object still exists.
                if (instance.Target == entity && !instance.Effect.Complete) yield return instance.Effect;
            }
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            // Iterates backward so RemoveAt does not skip the following entry.
            for (int i = effects.Count - 1; i >= 0; i--)
            {
                var instance = effects[i];
                // Unity's == on a destroyed GameObject compares equal to null, so ended effects
                // are removed here.
                if (instance.Effect.gameObject == null)
                {
                    effects.RemoveAt(i);
                    continue;
                }
                VisibilityConfiguration config;
                // An entity with no card in this pass leaves its effect where it last was.
                if (!cards.TryGetValue(instance.Target, out config)) continue;
                if (instance.TrackPosition) instance.Effect.gameObject.transform.position = config.Transform.position;
                if (instance.TrackRotation) instance.Effect.gameObject.transform.rotation = config.Transform.rotation;
                instance.HasBeenPositioned = true;
            }
        }
    }
}
