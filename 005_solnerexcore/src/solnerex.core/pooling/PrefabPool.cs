using System.Collections.Generic;
using UnityEngine;

namespace solnerex.core.pooling
{
    /// Instances of one prefab made ahead, kept inactive under a root, up to the pool's size.
    public class PrefabPool<T> where T : Component
    {
        readonly Stack<T> free = new Stack<T>();
        readonly int poolSize;
        readonly Transform root;

        public readonly T Prefab;

        public PrefabPool(T prefab, int preloadSize, int poolSize, Transform root = null)
        {
            Prefab = prefab;
            this.poolSize = poolSize;
            this.root = root;
            if (prefab == null) return;
            for (int i = 0; i < Mathf.Min(preloadSize, poolSize); i++)
            {
                var instance = Object.Instantiate(prefab, root);
                instance.gameObject.SetActive(false);
                free.Push(instance);
            }
        }

        /// A free instance (made when none is), active under the parent.
        public T Request(Transform parent)
        {
            var instance = free.Count > 0 ? free.Pop() : Object.Instantiate(Prefab, parent);
            if (instance.transform.parent != parent) instance.transform.SetParent(parent);
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// Takes an instance back: kept inactive while the pool has room, else destroyed.
        public void Release(T instance)
        {
            if (free.Count >= poolSize)
            {
                Object.Destroy(instance.gameObject);
                return;
            }
            instance.gameObject.SetActive(false);
            if (root != null) instance.transform.SetParent(root);
            free.Push(instance);
        }

        public void Empty()
        {
            while (free.Count > 0) Object.Destroy(free.Pop().gameObject);
        }
    }
}
