/*
 * Holds a serialized list of prefab metadata components, set in the inspector, and hands that same
 * list out uncopied through Prefabs.
 */
using System.Collections.Generic;
using solnerex.core.prefabs;
using UnityEngine;

namespace phoenix.match.prefabs
{
    /// The prefabs a PrefabLoader chooses from.
    public class PrefabLookup : ScriptableObject, IPrefabLookup<PrefabMetadata>
    {
        [SerializeField]
        private List<PrefabMetadata> prefabs = new List<PrefabMetadata>();

        public IEnumerable<PrefabMetadata> Prefabs { get { return prefabs; } }
    }
}
