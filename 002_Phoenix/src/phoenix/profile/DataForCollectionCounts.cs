/*
 * On Start, gives the SubscriptionProvider on the same object a new composition. It holds fresh
 * collection progress data and a set name lookup built on that same object.
 */
using solnerex.core.data.composition;
using UnityEngine;


namespace phoenix.profile
{
    internal class DataForCollectionCounts : MonoBehaviour
    {
        void Start()
        {
            CollectionProgressData collectionProgressData = new CollectionProgressData();
            GetComponent<SubscriptionProvider>().Data = new DataComposition(collectionProgressData, new SetNameData(collectionProgressData));
        }
    }
}
