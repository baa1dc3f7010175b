using UnityEngine;

namespace solnerex.core.util.instantiation
{
    /// Makes copies of a prefab as children of a parent (its own transform when none is set).
    public class ChildPrefabInstantiator : MonoBehaviour
    {
        [SerializeField] private GameObject prefab = null;
        [SerializeField] private Transform parent = null;

        public GameObject Instantiate()
        {
            return Object.Instantiate(prefab, parent != null ? parent : transform);
        }
    }
}
