/*
 * Reports this tile's place and display settings to the render manager for whatever data the
 * object is subscribed to. A hidden SubscriberBuddy, added in awake, copies the subscribed Data
 * onto the reporter whenever it changes. updateCards then fills that composition's
 * PhoenixConfiguration with this transform as position and parent, the display mode and the MOZ
 * settings, with Show set to false.
 */
using System.Collections.Generic;
using UnityEngine;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;

namespace phoenix.cards.renderComponents
{
    public sealed class TilePositionReporter : RenderRequester
    {
        public UILayer layer;
        public DisplayMode Mode;
        public IDataComposition Data;
        public MOZType MOZBehavior = MOZType.HangersOnly;
        public MOZPosition MOZLocation = MOZPosition.PreferCenter;

        protected override void awake()
        {
            base.awake();
            // Called only for its side effect of making sure the buddy exists. The returned
            // component is not kept.
            GameObjectUtil.GetComponentForced<SubscriberBuddy>(gameObject);
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            // No configuration is written until the buddy has delivered data.
            if (Data == null)
                return;

            // The cast throws if getConfig returns anything other than a PhoenixConfiguration.
            PhoenixConfiguration config = (PhoenixConfiguration)getConfig(cards, Data.Composition);
            config.Transform = new GlobalTransform(transform);
            config.Show = false;
            config.Mode = Mode;
            config.Parent = transform;
            config.MOZConfig.Type = MOZBehavior;
            config.MOZConfig.Position = MOZLocation;
        }

        public override int Layer { get { return (int)layer; } }

        private sealed class SubscriberBuddy : Subscriber
        {
            private TilePositionReporter reporter;

            void Awake()
            {
                reporter = GameObjectUtil.GetComponentOrThrow<TilePositionReporter>(gameObject);
                // Hidden in the Inspector, since it only relays data to the reporter.
                hideFlags = HideFlags.HideInInspector;
            }

            protected override void dataChanged()
            {
                base.dataChanged();
                reporter.Data = Data;
            }
        }
    }
}
