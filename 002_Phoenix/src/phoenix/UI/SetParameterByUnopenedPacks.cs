/*
 * Drives an animator bool from the unopened pack count: on each data update the parameter takes
 * valueIfAnyUnopenedPacks when the count is above zero, and its negation otherwise.
 */
using phoenix.data.Shop;
using UnityEngine;

namespace phoenix.UI
{
    public sealed class SetParameterByUnopenedPacks : VersionedSubscriber<UnopenedPackCount>
    {
        [SerializeField] private Animator animator;
        [SerializeField] private string paramName;
        [SerializeField] private bool valueIfAnyUnopenedPacks = true;

        protected override void start()
        {
            base.start();
        }
        protected override void dirtyUpdate()
        {
            var anyCount = model.GetCount() > 0;
            // Example: with the flag false, a count of 3 sets false and a count of 0 sets true.
            var result = anyCount ? valueIfAnyUnopenedPacks : !valueIfAnyUnopenedPacks;
            animator.SetBool(paramName, result);
        }
    }
}
