using System;
using System.Collections.Generic;
using solnerex.core.prefabs;
using UnityEngine;

namespace phoenix.match.prefabs
{
    /// The tags a prefab is for (its name, and a platform or locale where it is a variant).
    [Serializable]
    public class MetaData : IPrefabContextTagSource
    {
        [SerializeField]
        private List<string> tags = new List<string>();

        /// <summary>
        /// Returns the serialized list itself, not a copy.
        /// </summary>
        public IEnumerable<string> PrefabTags { get { return tags; } }
    }
}
