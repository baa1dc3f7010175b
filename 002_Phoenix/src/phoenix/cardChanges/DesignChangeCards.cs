/*
 * Shows one page of the changed-card list across the serialized slots, and refreshes whenever the
 * subscribed change data is marked dirty.
 */
using phoenix.cardChanges.data;
using UnityEngine;

namespace phoenix.cardChanges {
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class DesignChangeCards : VersionedSubscriber<DesignChangeData> {
        [SerializeField] private ArchetypeProvider[] cardProviders = new ArchetypeProvider[0];

        protected override void dirtyUpdate() {
            for(var i = 0; i < cardProviders.Length; i++) {
                var provider = cardProviders[i];
                // The index runs page by page: with 4 slots on page 2, slot 1 shows card 9, and a
                // slot past the end of the list is hidden.
                var cardIndex = cardProviders.Length * model.Page + i;
                if(cardIndex < model.ChangedCards.Count) {
                    provider.gameObject.SetActive(true);
                    provider.Data = model.ChangedCards[cardIndex];
                } else {
                    provider.gameObject.SetActive(false);
                }
            }
        }
    }
}
