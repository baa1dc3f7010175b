/*
 * Activate turns on a serialized root game object, which makes the purchase-complete dialog
 * visible.
 */
using UnityEngine;

namespace phoenix.data.Shop
{
    public class PurchaseCompleteDialog : MonoBehaviour
    {
        [SerializeField]
        private GameObject Root;

        public void Activate()
        {
            Root.SetActive(true);
        }
    }
}
