/*
 * Spawns one prefab copy per composition, spacing the copies out over time by a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.data.composition;
using UnityEngine;

namespace core.util.instantiation
{
    /// Makes a copy of its prefab for each composition it is given, one every `interval` seconds, and hands each its data.
    public class StaggeredInstantiator : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefab;

        [SerializeField]
        private Transform parent;

        [SerializeField]
        private float interval = 0.5f;

        public void SetData(IEnumerable<DataComposition> compositions)
        {
            // The list is copied first, so changes to the caller's collection after this call
            // don't reach the coroutine. Each call starts its own coroutine, so two calls spawn
            // side by side.
            StartCoroutine(instantiate(new List<DataComposition>(compositions)));
        }

        private IEnumerator instantiate(List<DataComposition> compositions)
        {
            for (int i = 0; i < compositions.Count; i++)
            {
                // The first copy appears at once; the wait comes only between copies, so three
                // compositions take two intervals.
                if (i > 0)
                {
                    yield return new WaitForSeconds(interval);
                }
                // Without a parent set, copies go under this object.
                GameObject instance = Instantiate(prefab, parent != null ? parent : transform, false);
                SubscriptionProvider provider = instance.GetComponent<SubscriptionProvider>();
                // A copy whose root has no SubscriptionProvider is kept but gets no data.
                if (provider != null)
                {
                    provider.Data = compositions[i];
                }
            }
        }
    }
}
