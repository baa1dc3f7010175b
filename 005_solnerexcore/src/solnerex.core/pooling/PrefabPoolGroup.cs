/*
 * Routes requests and releases of instances of several prefabs to one PrefabPool per prefab, with
 * the prefab itself as the key. A prefab that had no pool at construction gets a new pool, built
 * with 0 and 0, the first time it is used, so every call finds a pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace solnerex.core.pooling
{
    /// The pools of several prefabs: an instance is asked for, and handed back, by its prefab.
    public class PrefabPoolGroup<T> where T : Component
    {
        readonly Dictionary<T, PrefabPool<T>> pools = new Dictionary<T, PrefabPool<T>>();

        public PrefabPoolGroup(IEnumerable<PrefabPool<T>> pools)
        {
            foreach (var pool in pools)
            {
                // Pools without a prefab are skipped. When two pools share a prefab, the first one
                // listed keeps the slot and the later one is left out.
                if (pool.Prefab != null && !this.pools.ContainsKey(pool.Prefab)) this.pools.Add(pool.Prefab, pool);
            }
        }

        public T Request(T prefab, Transform parent)
        {
            return poolOf(prefab).Request(parent);
        }

        public void Release(T prefab, T instance)
        {
            // The prefab, not the instance, picks the pool. Releasing under a prefab that was
            // never requested creates a new pool for it.
            poolOf(prefab).Release(instance);
        }

        public void EmptyAllPools()
        {
            foreach (var pool in pools.Values) pool.Empty();
        }

        PrefabPool<T> poolOf(T prefab)
        {
            PrefabPool<T> pool;
            if (!pools.TryGetValue(prefab, out pool))
            {
                pool = new PrefabPool<T>(prefab, 0, 0);
                pools.Add(prefab, pool);
            }
            return pool;
        }
    }
}
