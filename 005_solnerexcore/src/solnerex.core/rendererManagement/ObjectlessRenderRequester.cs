using System;
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;

namespace solnerex.core.rendererManagement
{
    /// A render requester with no object of its own: registered with the scene's RendererManager from its creation
    /// until it is disposed, it hands each frame's cards at its layer to its update.
    public class ObjectlessRenderRequester : IRenderRequester, IDisposable
    {
        private readonly Action<IDictionary<DataComposition, VisibilityConfiguration>, ObjectlessRenderRequester> update;
        private readonly int layer;
        private RendererManager manager;

        public ObjectlessRenderRequester(Action<IDictionary<DataComposition, VisibilityConfiguration>, ObjectlessRenderRequester> update, int layer)
        {
            this.update = update;
            this.layer = layer;
            if (Finder.TryFind(out manager))
            {
                manager.Register(this);
            }
        }

        public int Layer { get { return layer; } }

        public void UpdateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            update(cards, this);
        }

        public void Dispose()
        {
            if (manager != null)
            {
                manager.Unregister(this);
                manager = null;
            }
        }
    }
}
