/*
 * Renders one archetype's composition through the render request system. On each update it places
 * the composition at this object's transform and copies the inspector's display mode and MOZ
 * settings into its configuration. Nothing is configured while Archetype is unset.
 */
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using System.Collections.Generic;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;

namespace phoenix.data.DeckEditor.render
{
    public class ArchetypeRequester : RenderRequester
    {
        public UILayer layer;

        public ArchetypeComponent Archetype;
        public DisplayMode Mode;
        public MOZType MOZBehavior = MOZType.HangersOnly;
        public MOZPosition MOZLocation = MOZPosition.PreferCenter;

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            if (Archetype != null)
            {
                VisibilityConfiguration config = getConfig(cards, Archetype.Composition);
                // The cast throws if getConfig returns a configuration that is not a
                // PhoenixConfiguration.
                PhoenixConfiguration phoenixConfig = (PhoenixConfiguration)config;
                phoenixConfig.Transform = new GlobalTransform(transform);
                phoenixConfig.Show = true;
                phoenixConfig.Mode = Mode;
                phoenixConfig.Parent = transform;
                phoenixConfig.MOZConfig.Type = MOZBehavior;
                phoenixConfig.MOZConfig.Position = MOZLocation;
            }
        }

        public override int Layer
        {
            // The serialized UILayer enum is reported as its integer value.
            get { return (int)layer; }
        }
    }
}
