using System;
using UnityEngine;

namespace solnerex.core.platform
{
    /// Copies the prefab made for the device the game runs on: the handheld one on a mobile platform, else the desktop one.
    [Serializable]
    public class PlatformDependentRectTransformInstantiator
    {
        [SerializeField] RectTransform desktopPrefab;
        [SerializeField] RectTransform mobilePrefab;

        public GameObject Instantiate()
        {
            var prefab = Application.isMobilePlatform && mobilePrefab != null ? mobilePrefab : desktopPrefab;
            return UnityEngine.Object.Instantiate(prefab).gameObject;
        }
    }
}
