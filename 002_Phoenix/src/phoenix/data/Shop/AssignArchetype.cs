/*
 * Feeds the archetype matching the sibling ArchetypeObject's ID into the sibling
 * SubscriptionProvider on each dirty update.
 */
#region

using solnerex.core;
using phoenix.rewards;
using UnityEngine;

#endregion

namespace phoenix.data.Shop
{
    [RequireComponent(typeof(ArchetypeObject), typeof(SubscriptionProvider))]
    internal class AssignArchetype : VersionedView<ArchetypeObject>
    {
        private void Awake()
        {
            // Model comes from a required sibling component, so it is present on this object.
            Model = GetComponent<ArchetypeObject>();
        }

        protected override void dirtyUpdate()
        {
            GetComponent<SubscriptionProvider>().Data = Finder.FindOrThrow<solnerex.core.archetypes.Archetypes>().All[Model.ID];
        }
    }
}
