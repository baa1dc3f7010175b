/*
 * Render requester that pins one card, SnappedCard, to this component's transform. Each
 * updateCards call sets that card's visibility transform to a GlobalTransform of this object, on
 * layer 0.
 */
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.match.examples
{
    public class ExampleStationaryPile : RenderRequester
    {
        public DataComposition SnappedCard;

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            VisibilityConfiguration vc = getConfig(cards, SnappedCard);
            vc.Transform = new GlobalTransform(transform);
        }

        public override int Layer
        {
            get { return 0; }
        }
    }
}
