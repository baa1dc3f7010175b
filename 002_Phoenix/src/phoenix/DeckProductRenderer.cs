/*
 * Shows or hides the purchased icon to follow the product's Owned flag, calling SetActive only
 * when the icon's state actually differs.
 */
using solnerex.core.products;
using UnityEngine;

namespace phoenix
{
    /// <summary>
    /// Shows the purchased icon when the product is owned.
    /// </summary>
    public class DeckProductRenderer : Subscriber<ProductData>
    {
        [SerializeField]
        GameObject purchasedIcon;

        protected override void update()
        {

            base.update();
            showButton(Model.Owned);
        }

        void showButton(bool itemOwned)
        {
            if (purchasedIcon.activeSelf != itemOwned)
            {
                purchasedIcon.SetActive(itemOwned);
            }
        }
    }
}
