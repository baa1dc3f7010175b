/*
 * Turns its own game object on or off from the model product's type. With no type, it falls back
 * to enabledByDefault. Otherwise, a type in the disable list always hides it, and a type in the
 * enable list or a true default shows it.
 */
using System.Collections.Generic;
using UnityEngine;
using phoenix.enums;

namespace phoenix.data.Shop
{
    public class ShopProductAccentRenderer : VersionedSubscriber<ProductData>
    {
        [SerializeField]
        [Tooltip("Whether or not the accent should be enabled by default.")]
        bool enabledByDefault;

        [SerializeField]
        [Tooltip("Which product types the accent should be enabled for.")]
        List<ProductTypes> enableForTypes;

        [SerializeField]
        [Tooltip("Which product types the accent should be disabled for.")]
        List<ProductTypes> disableForTypes;

        protected override void dirtyUpdate()
        {
            ProductTypes? productType = model.ProductType;
            if (!productType.HasValue)
            {
                gameObject.SetActive(enabledByDefault);
                return;
            }

            bool enableForType = enableForTypes.Contains(productType.Value);
            bool disableForType = disableForTypes.Contains(productType.Value);
            if (enableForType && disableForType)
            {
                Debug.LogWarningFormat("Accent is set to enable and disable for product type {0}; disable takes precendence.", productType);
            }
            // For example, with the default false: a type in both lists logs the warning and is
            // hidden, a type only in the enable list is shown, and a type in neither list is
            // hidden.
            gameObject.SetActive(!disableForType && (enableForType || enabledByDefault));
        }
    }
}
