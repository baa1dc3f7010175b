/*
 * When ClearSelection is called, clears the selection held in the provider's data by setting its
 * SelectedData selection to null.
 */
using solnerex.core.data;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.subscription
{
    class DoClearSelection : MonoBehaviour
    {
        [SerializeField] SubscriptionProvider provider;

        void Start()
        {

        }

        public void ClearSelection()
        {
            provider.Data.GetOne<SelectedData>().Selected = null;
        }
    }
}
