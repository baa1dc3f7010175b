using System;
using phoenix.enums;
using UnityEngine;

namespace phoenix.data.Shop
{
    /// The object shown for products of one type (set in the inspector of SetActiveFromProductType).
    [Serializable]
    public class ProductTypeToRenderer
    {
        /// <summary>
        /// Serializable with public fields so a list of these can be edited in the inspector.
        /// </summary>
        public ProductTypes ProductType;

        public GameObject Renderer;
    }
}
