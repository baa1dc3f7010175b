using phoenix.commerce;
using UnityEngine;

namespace phoenix.commerce.renderers
{
    public class SetActiveFromMultiplePrices : VersionedSubscriber<ProductData> {
        [SerializeField]
        private GameObject[] objectsToSetActive;

        protected override void dirtyUpdate() {
            foreach (var o in objectsToSetActive) {
                // Active only with two or more price entries; a single price hides them.
                o.SetActive(model.Price != null && model.Price.Value != null && model.Price.Value.Length > 1);
            }
        }
    }
}
