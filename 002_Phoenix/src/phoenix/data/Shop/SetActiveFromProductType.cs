/*
 * On each dirty update, activates only the renderer entries whose product type equals the model's,
 * and deactivates all of them when the model has no product type.
 */
using UnityEngine;

namespace phoenix.data.Shop
{
    public class SetActiveFromProductType : VersionedSubscriber<ProductData>
    {
        [SerializeField]
        private ProductTypeToRenderer[] productTypesToRenderers;

        protected override void dirtyUpdate()
        {
            foreach(var typeToRenderer in productTypesToRenderers)
            {
                typeToRenderer.Renderer.SetActive(typeToRenderer.ProductType == model.ProductType && model.ProductType != null);
            }
        }
    }
}
