/*
 * Spawns the animated pack shown during an opening. Start maps each configured set number to its
 * prefab. CreatePackFromSetNumber instantiates the matching prefab under packAnchor, hands its
 * Animator to TriggerOpenedPackEvents so later animation events act on that instance, and queues
 * the instance. On disable, the oldest queued pack is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.commerce.openPackDisplay
{
    public class CreateAndSetAnimatedPack : MonoBehaviour
    {
        [SerializeField]
        private Transform packAnchor;
        [SerializeField]
        private OpenPackPrefab[] packPrefabs;
        [SerializeField]
        private TriggerOpenedPackEvents triggerPackEvents;

        private Dictionary<int, GameObject> setNumberToPrefabLookup = new Dictionary<int, GameObject>();
        private Queue<GameObject> createdPacks = new Queue<GameObject>();

        private void Start()
        {
            createPrefabLookup();
        }

        /// <summary>
        /// Dictionary.Add throws if two entries share a set number, so each set number may appear
        /// only once in packPrefabs.
        /// </summary>
        private void createPrefabLookup()
        {
            foreach (OpenPackPrefab item in packPrefabs)
            {
                setNumberToPrefabLookup.Add(item.SetNumber, item.Prefab);
            }
        }

        public void CreatePackFromSetNumber(int setNumber)
        {
            GameObject packPrefab = getPackPrefab(setNumber);

            GameObject pack = GameObjectUtil.Instantiate(packPrefab, packAnchor);

            triggerPackEvents.SetAnimator(pack.GetComponent<Animator>());

            createdPacks.Enqueue(pack);
        }

        private GameObject getPackPrefab(int setNumber)
        {
            GameObject packPrefab;
            setNumberToPrefabLookup.TryGetValue(setNumber, out packPrefab);

            // An unknown set number falls back to the prefab of the first configured entry, so
            // packPrefabs must hold at least one entry.
            if (packPrefab == null)
            {
                packPrefab = setNumberToPrefabLookup[packPrefabs[0].SetNumber];
            }
            return packPrefab;
        }

        private void OnDisable()
        {
            if (createdPacks.Count > 0)
            {
                GameObject pack = createdPacks.Dequeue();
                GameObjectUtil.Destroy(pack);
            }
        }
    }
}
