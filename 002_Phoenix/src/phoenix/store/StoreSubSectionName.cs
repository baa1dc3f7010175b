/*
 * Each time the object is enabled, writes the localized text for its key into the name component
 * of the linked provider's data; nothing happens without a provider.
 */
using UnityEngine;
using solnerex.core.data.composition;


namespace phoenix.store
{
    internal class StoreSubSectionName : MonoBehaviour
    {
        [SerializeField]
        private string localeKey;

        [SerializeField]
        private SubscriptionProvider provider;

        private void OnEnable ()
        {
            updateStoreSubsection ();
        }

        private void updateStoreSubsection ()
        {
            if (provider != null)
            {
                // Expects the provider's data to already hold a BasicName.
                provider.Data.TryGetOne<BasicName> ().SetName (L.LT (localeKey));
            }
        }
    }
}
