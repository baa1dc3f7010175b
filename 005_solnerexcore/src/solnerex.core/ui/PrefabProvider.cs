using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.ui
{
    /// Gives the prefab that shows a piece of data, for the instantiators of a list to copy.
    public class PrefabProvider : MonoBehaviour
    {
        [SerializeField] SubscriptionProvider prefab;

        public SubscriptionProvider GetPrefabForData(DataComposition data)
        {
            return prefab;
        }
    }
}
