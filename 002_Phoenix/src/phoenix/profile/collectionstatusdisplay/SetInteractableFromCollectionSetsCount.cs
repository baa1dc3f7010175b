/*
 * Makes every listed selectable interactable only when the collection has more than one set, so
 * with zero or one set all of them are disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.profile.collectionstatusdisplay
{
    public class SetInteractableFromCollectionSetsCount : VersionedSubscriber<CollectionProgressData>
    {
        [SerializeField]
        private Selectable[] selectables;

        protected override void dirtyUpdate()
        {
            foreach(Selectable selectable in selectables)
            {
                selectable.interactable = model.SetCount > 1;
            }
        }
    }
}
