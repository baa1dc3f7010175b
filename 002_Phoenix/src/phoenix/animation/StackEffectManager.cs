/*
 * Keeps the cast effects now playing for each stack entry key. It replaces, clears or swaps them
 * for resolution effects as the entry is pushed, modified, resolved or fizzled. Every effect is
 * created by play, which loads a prefab by name, finds the entity in the match data and hands both
 * to EffectManager with a visibility configuration. Push and modify finish in one step, while
 * remove waits until no resolution effect blocks. show overwrites the list stored for a key, so
 * for an existing key clear has to run first for the old effects to be destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using phoenix.ids;
using phoenix.match;
using phoenix.match.animation.effects;
using phoenix.match.messages.effects;
using phoenix.match.targeting.stack;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace phoenix.animation
{
    /// Shows the stack's effects on the board: while an entry stands, its cast effects play on its source; when it
    /// resolves, its resolution effects play on its targets. The effects are the prefabs of Resources/StackEffects.
    public class StackEffectManager : MonoBehaviour
    {
        private const string EffectFolder = "StackEffects/";

        /// <summary>
        /// Cast effects still playing, by stack entry. A key is present only between show and
        /// clear.
        /// </summary>
        private readonly Dictionary<StackID, List<EffectObject>> shown = new Dictionary<StackID, List<EffectObject>>();

        public static StackEffectManager Find()
        {
            return Finder.FindOrThrow<StackEffectManager>();
        }

        public IEnumerator PushEffect(StackEntry entry)
        {
            show(entry);
            yield break;
        }

        public IEnumerator ModifyEffect(StackEntry entry)
        {
            clear(entry.Key);
            show(entry);
            yield break;
        }

        /// Ends the entry's cast effects and plays its resolution on its targets, until they are done.
        public IEnumerator RemoveEffect(StackEntry entry)
        {
            clear(entry.Key);
            var resolutions = new List<EffectObject>();
            foreach (var target in entry.Targets.SelectMany(targets => targets))
            {
                // Each target gets one resolution effect per effect of the entry, so 2 targets and
                // 3 effects give up to 6. Names that are empty or can't be loaded come back null
                // and are dropped.
                resolutions.AddRange(entry.Effects.Select(effect => play(effect.ResolveEffect, target)).Where(effect => effect != null));
            }
            // Waits frame by frame while any resolution effect reports Blocking. Resolution
            // effects are not kept in shown, so clear never destroys them.
            while (resolutions.Any(effect => effect.Blocking))
            {
                yield return null;
            }
        }

        /// Ends the entry's effects at once (the effect fizzled).
        public void TerminateEffect(StackEntry entry)
        {
            clear(entry.Key);
        }

        public void RemoveAll()
        {
            // The keys are copied first because clear removes entries from the dictionary during
            // the loop.
            foreach (var key in shown.Keys.ToList())
            {
                clear(key);
            }
        }

        private void show(StackEntry entry)
        {
            shown[entry.Key] = entry.Effects.Select(effect => play(effect.CastEffect, entry.Source)).Where(effect => effect != null).ToList();
        }

        private void clear(StackID key)
        {
            List<EffectObject> effects;
            if (shown.TryGetValue(key, out effects))
            {
                // Every effect of the entry is destroyed before the key is dropped, so a later
                // show starts from an empty slot.
                effects.ForEach(effect => effect.Destroy());
                shown.Remove(key);
            }
        }

        private static EffectObject play(string effectName, EntityID on)
        {
            // An empty name or a null target returns null without a warning, unlike a missing
            // prefab or entity, which logs one.
            if (string.IsNullOrEmpty(effectName) || on == null) return null;
            var prefab = Resources.Load<GameObject>(EffectFolder + effectName);
            EntityComponent entity;
            if (prefab == null || !AnimationMatchData.Find().Entities.All.TryGetValue(on, out entity))
            {
                Debug.LogWarningFormat("No stack effect {0} to play on {1}.", effectName, on);
                return null;
            }
            VisibilityConfiguration configuration;
            RendererManager renderers;
            // The card's visibility comes from the renderer manager's cards when one is found.
            // Otherwise a default configuration is used, so the effect still plays.
            if (!Finder.TryFind(out renderers) || !renderers.GetCards(96).TryGetValue(entity, out configuration))
            {
                configuration = new VisibilityConfiguration();
            }
            return EffectManager.Get().CreateEffect(entity, prefab, configuration, true);
        }
    }
}
