using System.Collections.Generic;
using System.Linq;
using phoenix.renderer;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace phoenix.match
{
    /// An animated effect that carries cards: each card given to it is shown where one of its RenderRoots stands
    /// (in their order), for as long as the effect lives and the root is active.
    public class RenderAnimator : RenderRequester
    {
        private readonly List<KeyValuePair<DataComposition, RenderRoot>> carried = new List<KeyValuePair<DataComposition, RenderRoot>>();

        public override int Layer { get { return (int)TargetingLayer.CardTransitionLayer; } }

        /// Hands the effect its cards, as they are shown now.
        public void Initialize(IDictionary<DataComposition, VisibilityConfiguration> initial, IEnumerable<DataComposition> cards)
        {
            var roots = GetComponentsInChildren<RenderRoot>(true);
            carried.Clear();
            foreach (var card in cards.Take(roots.Length))
            {
                carried.Add(new KeyValuePair<DataComposition, RenderRoot>(card, roots[carried.Count]));
            }
        }

        public void SelfDestruct()
        {
            Destroy(gameObject);
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            foreach (var pair in carried)
            {
                if (pair.Value == null) continue;
                setVisibility(cards, pair.Key, new GlobalTransform(pair.Value.transform), pair.Value.gameObject.activeInHierarchy);
            }
        }
    }
}
