/*
 * Watches the shared Selection and, each time its current offer changes to an entity-list
 * selection, looks through this entity's children for one whose ID appears in the offer's previous
 * selections and passes it to entity.AddChild. Start is a coroutine that waits one frame at a time
 * until the SubscriptionProvider has data, and Update does nothing until the entity is set. The
 * last offer is cached so the search runs once per change, not every frame.
 */
using UnityEngine;
using System.Collections;
using solnerex.core;
using solnerex.core.match;
using solnerex.core.match.selection;

namespace phoenix.match.animation
{
    [RequireComponent(typeof(SubscriptionProvider))]
    class SnapSelectionToTop : MonoBehaviour
    {
        private Selection selection;
        private EntityComponent entity;
        private ISelectionRoot cachedOffer;

        IEnumerator Start()
        {
            selection = Finder.FindOrThrow<Selection>();
            var provider = GetComponent<SubscriptionProvider>();
            while (provider.Data == null)
            {
                yield return null;
            }
            entity = provider.Data.GetOne<EntityComponent>();
        }

        private void Update()
        {
            if (entity == null)
            {
                return;
            }

            if (selection.CurrentOffer != cachedOffer)
            {
                cachedOffer = selection.CurrentOffer;

                dirtyUpdate();
            }
        }

        private void dirtyUpdate()
        {
            var pileOffer = selection.CurrentOffer as IEntityListSelection;

            EntityComponent foundEntity = null;
            if (pileOffer != null)
            {
                foreach (var entityId in pileOffer.PreviousSelections)
                {
                    foreach (var child in entity.Children)
                    {
                        if (child.EntityID == entityId)
                        {
                            // If several children match, an error is logged and the last match in
                            // PreviousSelections order is kept.
                            if (foundEntity != null)
                            {
                                Debug.LogError("Multiple presented selection in pile.");
                            }
                            foundEntity = child;
                        }
                    }
                }

                if(foundEntity != null)
                {
                    entity.AddChild(foundEntity);
                }
            }
        }
    }
}
