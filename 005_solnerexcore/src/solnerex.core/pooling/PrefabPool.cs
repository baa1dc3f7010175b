using System.Collections.Generic;
using UnityEngine;

namespace solnerex.core.pooling
{
    /// Instances of one prefab made ahead, kept inactive under a root, up to the pool's size.
    public class PrefabPool<T> where T : Component
    {
        readonly Stack<T> free = new Stack<T>();

        public PrefabPool(T prefab, int preloadSize, int poolSize, Transform root = null)
        {
            if (prefab == null) return;
            for (int i = 0; i < Mathf.Min(preloadSize, poolSize); i++)
            {
                var instance = Object.Instantiate(prefab, root);
                instance.gameObject.SetActive(false);
                free.Push(instance);
            }
        }
    }
}
