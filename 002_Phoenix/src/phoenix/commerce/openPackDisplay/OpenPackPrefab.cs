using System;
using UnityEngine;

namespace phoenix.commerce.openPackDisplay
{
    /// The pack prefab shown on the pack-opening screen for the packs of one set.
    [Serializable]
    public class OpenPackPrefab
    {
        /// <summary>
        /// Keys the lookup in InstantiatePackItems; it must be unique across the list.
        /// </summary>
        public int SetNumber;
        public GameObject Prefab;
    }
}
