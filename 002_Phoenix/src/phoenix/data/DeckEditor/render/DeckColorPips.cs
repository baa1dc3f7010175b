/*
 * Shows a deck's color pips by cloning one prefab icon per color returned from the deck's
 * threshold query. On each dirtyUpdate it destroys the existing child icons. It then adds full
 * icons for the first set of colors and partial icons for the second, parenting each to this
 * object.
 */
using System.Collections.Generic;
using deckeditor.data;
using phoenix.animation;
using phoenix.attributes;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.DeckEditor.render
{
    internal sealed class DeckColorPips : VersionedSubscriber<DeckAndSideboardCards>
    {
        [SerializeField]
        private GameObject justiceIcon;

        [SerializeField]
        private GameObject primalIcon;

        [SerializeField]
        private GameObject timeIcon;

        [SerializeField]
        private GameObject fireIcon;

        [SerializeField]
        private GameObject shadowIcon;

        [SerializeField]
        private GameObject partialJusticeIcon;

        [SerializeField]
        private GameObject partialPrimalIcon;

        [SerializeField]
        private GameObject partialTimeIcon;

        [SerializeField]
        private GameObject partialFireIcon;

        [SerializeField]
        private GameObject partialShadowIcon;

        /// <summary>
        /// Maps each of the five colors to its full-icon prefab; both maps are filled in Awake.
        /// </summary>
        private Dictionary<Colors, GameObject> ColorsToRenderers = new Dictionary<Colors, GameObject>(ColorsComparer.Default);
        private Dictionary<Colors, GameObject> PartialColorsToRenderers = new Dictionary<Colors, GameObject>(ColorsComparer.Default);

        private void Awake()
        {
            ColorsToRenderers.Add(Colors.Fire, fireIcon);
            ColorsToRenderers.Add(Colors.Justice, justiceIcon);
            ColorsToRenderers.Add(Colors.Time, timeIcon);
            ColorsToRenderers.Add(Colors.Primal, primalIcon);
            ColorsToRenderers.Add(Colors.Shadow, shadowIcon);

            PartialColorsToRenderers.Add(Colors.Fire,partialFireIcon);
            PartialColorsToRenderers.Add(Colors.Justice, partialJusticeIcon);
            PartialColorsToRenderers.Add(Colors.Time,partialTimeIcon);
            PartialColorsToRenderers.Add(Colors.Primal,partialPrimalIcon);
            PartialColorsToRenderers.Add(Colors.Shadow,partialShadowIcon);
        }

        protected override void dirtyUpdate()
        {
            // The child count is taken once before the loop, so only icons present before this
            // update are destroyed.
            for (int i = transform.childCount, j = 0; j < i; j++)
            {
                Destroy(transform.GetChild(j).gameObject);
            }

            // Item1 drives the full pips and Item2 the partial pips.
            var colors = Model.GetThresholdColors();
        
            foreach (var color in colors.Item1)
            {
                // Every color returned must be one of the five keys added in Awake, since the
                // dictionary indexer throws for any other key.
                var r = Instantiate(ColorsToRenderers[color]);
                // Parented after creation; ToIdentityTransform then runs on the parented
                // transform.
                r.transform.SetParent(transform);
                r.transform.ToIdentityTransform();
            }

            foreach (var color in colors.Item2)
            {
                // Partial pips are added after all full pips, so they follow them in child order.
                var r = Instantiate(PartialColorsToRenderers[color]);
                r.transform.SetParent(transform);
                r.transform.ToIdentityTransform();
            }
        }
    }
}
