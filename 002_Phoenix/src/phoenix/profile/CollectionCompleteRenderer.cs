/*
 * Shows one collection completion percentage from CollectionProgressData as "N%" text. The value
 * is chosen by the configured rarity, and the label is refreshed whenever the model is marked
 * dirty.
 */
using solnerex.core.data;
using UnityEngine;
using UnityEngine.UI;
using phoenix.enums;

namespace phoenix.profile
{
    [RequireComponent(typeof(Text))]
    public sealed class CollectionCompleteRenderer : VersionedSubscriber<CollectionProgressData>
    {
        private Text label;

        [SerializeField]
        private Rarities Rarity;

        private const int DEFAULT_COUNT = 0;

        protected override void start()
        {
            label = GetComponent<Text>();

            // Without a model at start, the label keeps its existing text until dirtyUpdate runs.
            if (Model != null)
            {
                setCount();
            }
        }

        protected override void dirtyUpdate()
        {
            setCount();
        }

        private void setCount()
        {
            int? count;
            switch (Rarity)
            {
                case Rarities.Common:
                    count = Model.Commons;
                    break;
                case Rarities.Uncommon:
                    count = Model.Uncommons;
                    break;
                case Rarities.Rare:
                    count = Model.Rares;
                    break;
                case Rarities.Legendary:
                    // Legendary maps to the Epics field, which CollectionProgressData fills from
                    // the Legendary rarity.
                    count = Model.Epics;
                    break;
                default:
                    // Any other rarity shows CollectionTotal, which is the owned share across all
                    // sets, not just the displayed one.
                    count = Model.CollectionTotal;
                    break;
            }

            if (count == null)
            {
                // Null means the displayed set has no cards of this rarity, and it is shown as 0%.
                count = 0;
            }
            label.text = string.Format("{0}%", count);
        }
    }
}
