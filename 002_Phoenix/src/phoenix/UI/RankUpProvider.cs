using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.UI
{
    /// The rank-up display: hands the league progress it is given to the subscribers below it.
    [RequireComponent(typeof(SubscriptionProvider))]
    public class RankUpProvider : MonoBehaviour
    {
        public void SetData(DataComposition data)
        {
            // Replaces the data seen by every subscriber under this provider.
            GetComponent<SubscriptionProvider>().Data = data;
        }
    }
}
