/*
 * Defines an abstract render requester for a screen region showing several cards. Its layer comes
 * from the serialized _layer, cached on awake. applyMOZConfig copies the MOZ fields onto a
 * configuration. Each updateCards pass recounts cards whose motion is not at rest, which feeds
 * MovingCardCount and AllCardsAtRest. MotionMonitorCardArea is a concrete subclass that adds
 * nothing to the base.
 */
using System.Collections.Generic;
using phoenix.renderer;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.match.layout
{
    public sealed class MotionMonitorCardArea : CardArea
    {
        public MotionMonitorCardArea() { }
    }
    /// <summary>
    /// A RenderRequester for areas on the screen to show multiple cards.
    /// </summary>
    public abstract class CardArea : RenderRequester
    {
        protected IVersionedList<DataComposition> areaCards;
        [SerializeField]
        protected MatchCardLayer _layer;
        public DisplayMode cardMode;
        protected ulong cardsVersion = 0;
        public MOZType MOZType;
        public MOZPosition MOZPosition;
        public bool AnimateMOZ = true;
        public float MOZDelay = 0.4f;
        public bool ShowCards = true;
        private int layerInt;

        protected CardArea() {}

        public override int Layer { get {return layerInt; } }

        protected override void awake()
        {
            base.awake();
            // Layer reads this cached value, so changing _layer after awake has no effect.
            layerInt = (int)_layer;
        }

        public IVersionedList<DataComposition> Cards
        {
            get { return areaCards; }
            set
            {
                if(this.areaCards != value)
                {
                    // Assigning a different list resets cardsVersion to 0; reassigning the same
                    // instance keeps it.
                    cardsVersion = 0;
                }
                areaCards = value;
            }
        }

        protected void applyMOZConfig(MOZConfig config)
        {
            config.Type = MOZType;
            config.Position = MOZPosition;
            config.Delay = MOZDelay;
            // NoAnimate is the inverse of AnimateMOZ.
            config.NoAnimate = !AnimateMOZ;
        }

        /// <summary>
        /// Are all the cards at rest.
        /// </summary>
        public bool AllCardsAtRest { get { return MovingCardCount == 0; } }
        
        /// <summary>
        /// Is card motion active.
        /// </summary>
        public int MovingCardCount {get; private set;}

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            // The count is rebuilt on every update; a null or empty list leaves it 0, so
            // AllCardsAtRest is true.
            MovingCardCount = 0;
            if(areaCards == null || areaCards.Count == 0)
            {
                return;
            }
            for(var i = areaCards.Count - 1; i >= 0; i --)
            {
                var config = getConfig(cards, areaCards[i]) as PhoenixConfiguration;
                if(!config.MotionData.AtRest)
                {
                    MovingCardCount += 1;
                }
            }
        }
    }
}
