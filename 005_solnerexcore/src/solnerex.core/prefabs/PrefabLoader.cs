/*
 * Picks, among the lookup's prefabs, the one that best fits a context. A prefab qualifies only if
 * each of its tags is among the context's tags, and the qualifying prefab with the most tags wins.
 * Subclasses supply the lookup. When nothing qualifies, or there is no lookup, an error naming the
 * wanted tags is logged and null is returned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace solnerex.core.prefabs
{
    /// Finds the prefab for a context: of the prefabs whose tags all lie in the context, the one with the most tags.
    public abstract class PrefabLoader<TLookup, TMeta, TPrefab> : MonoBehaviour
        where TLookup : IPrefabLookup<TPrefab>
        where TMeta : IPrefabContextTagSource
        where TPrefab : Component, IPrefabMetadata<TMeta>
    {
        protected abstract TLookup lookup { get; }

        public TPrefab GetPrefab(IPrefabContextTagSource context)
        {
            var wanted = new HashSet<string>(context.PrefabTags);
            TPrefab best = null;
            // Starting at -1 lets a prefab with no tags win when nothing more specific qualifies.
            // Example: for context {red, big} and prefabs [], [red], [red, big] and [blue], the
            // result is [red, big] with 2 tags.
            int bestCount = -1;
            if (lookup != null)
            {
                foreach (var prefab in lookup.Prefabs)
                {
                    var tags = prefab.MetaData.PrefabTags.ToList();
                    // The strict > keeps the earliest of the prefabs tied on tag count.
                    if (tags.Count > bestCount && tags.All(wanted.Contains))
                    {
                        best = prefab;
                        bestCount = tags.Count;
                    }
                }
            }
            if (best == null)
            {
                Debug.LogErrorFormat("{0}: no prefab for the context [{1}].", name, string.Join(", ", wanted));
            }
            return best;
        }
    }
}
