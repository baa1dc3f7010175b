/*
 * Swaps the Image's material to match the current Unity quality level, using an inspector-set list
 * of per-quality overrides. Awake, OnEnable and every Update run the check. A reload happens only
 * on the first check or when the quality level differs from the last one seen. Levels with no
 * matching override leave the current material as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using phoenix.util;

namespace phoenix.advancedCampaign.subscribers
{
    public class QualityImageMaterial : MonoBehaviour
    {
        [Serializable]
        public class Override
        {
            public PhoenixQualityUtil.InspectorGraphicsQualityLevels Quality;
            public Material Material;

            public Override(PhoenixQualityUtil.InspectorGraphicsQualityLevels quality, Material prefab)
            {
                Quality = quality;
                Material = prefab;
            }
        }

        [SerializeField]
        Override[] overrides = new Override[]
        {
            new Override(PhoenixQualityUtil.InspectorGraphicsQualityLevels.Low, null)
        };

        /// <summary>
        /// first forces a reload on the initial check, independent of lastQuality's starting value.
        /// </summary>
        bool first = true;
        int lastQuality = -1;

        void Awake()
        {
            updateInstance();
        }

        void OnEnable()
        {
            updateInstance();
        }

        void Update()
        {
            updateInstance();
        }

        void updateInstance()
        {
            if (first || lastQuality != QualitySettings.GetQualityLevel())
            {
                lastQuality = QualitySettings.GetQualityLevel();
                first = false;
                reload();
            }
        }

        void reload()
        {
            int quality = QualitySettings.GetQualityLevel();
            // The level is offset by two before it is compared with the enum's integer values.
            // Quality level 0 matches the override whose Quality casts to 2.
            quality += 2;

            // The first matching entry wins, and later entries for the same quality are ignored.
            // Without an Image component, nothing is assigned.
            foreach(var currentOverride in overrides)
            {
                if ((int)currentOverride.Quality == quality)
                {
                    var image = GetComponent<Image>();
                    if (image != null)
                    {
                        image.material = currentOverride.Material;
                    }
                    break;
                }
            }
        }
    }
}
