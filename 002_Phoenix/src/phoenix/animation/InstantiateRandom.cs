/*
 * Tracks one spawned child made from a random entry of the prefab list. CreateOne destroys the
 * current instance, picks an index, parents the new object under this transform, and records the
 * index. DestroyOne and OnDestroy remove the instance.
 */
using UnityEngine;
using System;


namespace phoenix.animation
{

    public class InstantiateRandom : MonoBehaviour
    {
        [SerializeField]
        GameObject[] prefabs = new GameObject[0];
        private GameObject instance;
        /// <summary>
        /// -1 means nothing has been picked yet, so the first pick is never rerolled.
        /// </summary>
        int lastOne = -1;
    
        public void CreateOne()
        {
            if (prefabs.Length == 0)
            {
                throw new InvalidOperationException ("InstantiateRandom requires at one prefab.");               
            }
            DestroyOne();
            int prefab = UnityEngine.Random.Range(0, prefabs.Length);
            // With one prefab the reroll is skipped, since index 0 would always equal lastOne and
            // the loop would never end.
            if (prefabs.Length > 1)
            {
                while (prefab == lastOne)
                {
                    prefab = UnityEngine.Random.Range(0, prefabs.Length);
                }
            }
            GameObject prefabToUse = prefabs[prefab];
            instance = (GameObject)Instantiate(prefabToUse);
            instance.transform.SetParent(transform, false);
            lastOne = prefab;
        }
        public void DestroyOne()
        {
            if (instance != null)
            {
                Destroy(instance);
                instance = null;
            }
        } 

        void OnDestroy()
        {
            DestroyOne();
        }
    }
}
