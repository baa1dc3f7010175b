/*
 * Turns on each of five colour objects exactly when the current product's colour list contains its
 * colour, and turns off the rest. Reset deactivates all five.
 */
using solnerex.core.products;
using UnityEngine;

namespace phoenix.data.shop
{
    /// <summary>
    /// Activates the color elements matching the colors of the current product.
    /// </summary>
    public sealed class ProductColorRenderer : VersionedSubscriber<ProductData>
    {
        [SerializeField] GameObject Fire;

        [SerializeField] GameObject Storm;

        [SerializeField] GameObject Nature;

        [SerializeField] GameObject Shadow;

        [SerializeField] GameObject Light;

        public void Reset()
        {
            Fire.SetActive(false);
            Storm.SetActive(false);
            Nature.SetActive(false);
            Shadow.SetActive(false);
            Light.SetActive(false);
        }

        protected override void dirtyUpdate()
        {
            // Three objects follow colours with other names: Storm follows Primal, Nature follows
            // Time and Light follows Justice.
            Fire.SetActive(Model.ColorList.Contains(enums.Colors.Fire));
            Storm.SetActive(Model.ColorList.Contains(enums.Colors.Primal));
            Nature.SetActive(Model.ColorList.Contains(enums.Colors.Time));
            Shadow.SetActive(Model.ColorList.Contains(enums.Colors.Shadow));
            Light.SetActive(Model.ColorList.Contains(enums.Colors.Justice));
        }
    }
}
