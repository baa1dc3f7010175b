using solnerex.core.prefabs;
using UnityEngine;

namespace phoenix.match.prefabs
{
    /// Sits on a prefab's root and holds its metadata.
    public class PrefabMetadata : MonoBehaviour, IPrefabMetadata<MetaData>
    {
        [SerializeField]
        private MetaData metaData = new MetaData();

        /// <summary>
        /// One MetaData per prefab root; its tags describe this prefab.
        /// </summary>
        public MetaData MetaData { get { return metaData; } }
    }
}
