/*
 * Maps names to effect prefabs through a list filled in the scene's inspector, and plays a unit's
 * death effect from that list. Get finds the one scene instance through Finder. GetEffectPrefab
 * searches the list by exact name. DeathEffectsForEntity picks the death prefab from the unit's
 * controller and passes it to EffectManager with the unit's visibility configuration.
 */
using System;
using System.Collections.Generic;
using phoenix.data;
using phoenix.match;
using phoenix.match.animation.effects;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace phoenix.animation
{
    /// The playmat's effects by name (damage, deaths, combat loops), as the scene sets them.
    public class EffectLookup : MonoBehaviour
    {
        [Serializable]
        public class NamedEffect
        {
            public string Name;
            public GameObject Prefab;
        }

        [SerializeField]
        private List<NamedEffect> effects = new List<NamedEffect>();

        public static EffectLookup Get()
        {
            return Finder.FindOrThrow<EffectLookup>();
        }

        public GameObject GetEffectPrefab(string effectName)
        {
            // Returns the first entry whose name matches exactly, so any later duplicate name is
            // never reached.
            var found = effects.Find(effect => effect.Name == effectName);
            // A missing name only logs a warning and returns null, so callers must check the
            // result.
            if (found == null)
            {
                Debug.LogWarningFormat("No effect named {0}.", effectName);
                return null;
            }
            return found.Prefab;
        }

        /// Plays the death of a unit where it is shown ("UnitDeathPlayer1" or "UnitDeathPlayer2", by its controller).
        public List<EffectObject> DeathEffectsForEntity(EntityComponent entity, IDictionary<DataComposition, VisibilityConfiguration> initial)
        {
            var played = new List<EffectObject>();
            var prefab = GetEffectPrefab(entity.ControlledByPlayer1(AnimationMatchData.Find()) ? "UnitDeathPlayer1" : "UnitDeathPlayer2");
            VisibilityConfiguration configuration;
            // No effect is created when the prefab is missing or the unit has no entry in initial,
            // and the list then comes back empty rather than null.
            if (prefab != null && initial.TryGetValue(entity, out configuration))
            {
                played.Add(EffectManager.Get().CreateEffect(entity, prefab, configuration, true));
            }
            return played;
        }
    }
}
