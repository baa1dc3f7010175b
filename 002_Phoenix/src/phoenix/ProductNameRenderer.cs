/*
 * Shows a product's display name in a Text component that is looked up once in start and rewritten
 * on each dirtyUpdate.
 */
using solnerex.core.products;
using UnityEngine.UI;

namespace phoenix
{
    /// <summary> 
    /// Used to display the product name.
    /// </summary>
    public sealed class ProductNameRenderer : VersionedSubscriber<ProductData>
    {
        Text text;

        protected override void start()
        {
            base.start();
            text = GetComponent<Text>();
        }

        protected override void dirtyUpdate()
        {
            text.text = Model.Name.DisplayText;
        }
    }
}
