using solnerex.core.platform;
using phoenix.commerce;
using UnityEngine;
using UnityEngine.Serialization;

namespace phoenix.data.DeckEditor.composition.renderer
{
    /// <summary>
    /// Gets the SellAllData and puts it in the Composition.
    /// </summary>
    public class SellAllDataController : MonoBehaviour
    {
        private SellAllDataProvider provider;
        [SerializeField, FormerlySerializedAs("DialogDisplayPoint")] private Transform anchor;
        [SerializeField] private PlatformDependentRectTransformInstantiator instantiator;
        
        /// <summary>
        /// The total sell value needed to show the confirmation dialog.
        /// </summary>
        public int ShowObjectsThreshold;

        private void Start()
        {
            // The provider is only found in Start, so OverSellThreshold and Sell need Start to
            // have run; throws if none is registered.
            solnerex.core.Finder.FindOrThrow(out provider);
        }

        public SellAllDataController()
        {
        }

        private SubscriptionProvider dialogInstance;

        /// <summary>
        /// Should the confirmation dialog be visible.
        /// </summary>
        /// <returns></returns>
        public bool OverSellThreshold()
        {
            // With a threshold of 0, any non-empty sale qualifies.
            return provider.AnyToSell && 
                   provider.TotalSellValue >= ShowObjectsThreshold;
        }

        /// <summary>
        /// Called by the sell all button.
        /// </summary>
        public void Sell()
        {
            showSellDialog();
        }

        private void showSellDialog()
        {
            // The dialog is created once under the anchor and reused; later calls only reactivate
            // it.
            if (dialogInstance == null)
            {
                var go = instantiator.Instantiate();
                go.ParentToAndZero(anchor);
                dialogInstance = go.GetComponent<SubscriptionProvider>();
            }
            else
            {
                dialogInstance.gameObject.SetActive(true);
            }
            // Reassigned on every call so a reused dialog shows the current sell data.
            dialogInstance.Data = provider.SellData.Composition;
        }
    }
}
