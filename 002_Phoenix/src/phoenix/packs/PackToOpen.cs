/*
 * On Start, takes the first product of type Packs from the ProductProvider and hands its
 * composition to the SubscriptionProvider on the same object; it logs a warning if there is none.
 */
using System.Linq;
using UnityEngine;
using phoenix.commerce;
using solnerex.core;
using solnerex.core.data;
using phoenix.enums;

namespace phoenix.packs
{
    /// <summary>
    /// RequireComponent makes sure the GetComponent call in Start finds a SubscriptionProvider.
    /// </summary>
    [RequireComponent(typeof (SubscriptionProvider))]
    public class PackToOpen : MonoBehaviour
    {
        #region Unity Lifecycle

        private void Start ()
        {
            // FindOrThrow throws if no ProductProvider exists.
            ProductProvider productProvider = Finder.FindOrThrow<ProductProvider>();
            var productData = productProvider.All.FirstOrDefault(product => product.ProductType == ProductTypes.Packs);
            if(productData != null)
                GetComponent<SubscriptionProvider>().Data = productData.Composition;
            else
                Debug.LogWarning("No product of type Packs found!");
            
        }

        #endregion
    }
}
