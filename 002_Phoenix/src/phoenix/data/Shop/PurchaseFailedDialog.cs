/*
 * Holds inspector references to the failed-purchase dialog's contents object and its localized
 * error text, and exposes both read-only so callers can show the dialog and set its message.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.data.UI;

namespace phoenix.data.Shop
{
    public class PurchaseFailedDialog : MonoBehaviour
    {
        [SerializeField]
        private GameObject dialogContents;
        
        [SerializeField]
        private TextLocalizer errorText;

        public GameObject DialogContents
        {
            get { return dialogContents; }
        }

        public TextLocalizer ErrorText
        {
            get { return errorText; }
        }
    }
}
