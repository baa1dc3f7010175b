/*
 * Sets an animator bool when this item's data is the one selected in an enclosing list. start
 * takes the provider one level above the first SubscriptionProvider found from this object upward.
 * update reads that provider's SelectedData, fetching it again only when the provider's data
 * object changes.
 */
using UnityEngine;
using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.data;
using phoenix.subscription;

namespace phoenix.subscription
{
    [RequireComponent(typeof(Animator))]
    internal class AnimatedSelection : Subscriber
    {
        private SubscriptionProvider parentProvider;
        private solnerex.core.data.composition.DataComposition parentData;
        private SelectedData selectedData;

        private Animator animator;
        private int selectedHash;
        [SerializeField]
        private string parameterName = "Selected";


        protected override void start()
        {
            // GetComponentsInParent starts at this object itself, so Skip(1) passes over the
            // nearest provider and takes the next one up. First throws if there is no second
            // provider.
            parentProvider = GetComponentsInParent<SubscriptionProvider>().Skip(1).First();
            animator = GetComponent<Animator>();
            selectedHash = Animator.StringToHash(parameterName);
        }

        protected override void update()
        {
            // The SelectedData is fetched again only when the provider's data object is replaced,
            // not on every frame.
            if (parentProvider.Data != parentData)
            {
                parentData = parentProvider.Data;
                parentData.TryGetOne(out selectedData);
            }
            // The bool is true only while the selected item is this subscriber's own Data.
            animator.SetBool(selectedHash, selectedData.Selected == Data);
        }
    }
}
