/*
 * Base for scene behaviours that take part in the RendererManager's per-frame pass. It registers
 * with the manager in Start, unregisters on destroy, and passes each UpdateCards call to the
 * subclass. Unity's Awake, Start and OnDestroy stay here and forward to overridable lowercase
 * hooks, so subclasses cannot skip the registration. getConfig and setVisibility write a
 * composition's placement into the pass's shared cards dictionary.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace solnerex.core.rendererManagement
{
    /// A behaviour that, registered with the scene's RendererManager, places cards at its layer each frame.
    public abstract class RenderRequester : MonoBehaviour, IRenderRequester
    {
        RendererManager rendererManager;

        public abstract int Layer { get; }

        protected RendererManager manager
        {
            get
            {
                // The manager is looked up lazily, and looked up again on each access while none
                // is found.
                if (rendererManager == null) Finder.TryFind(out rendererManager);
                return rendererManager;
            }
        }

        void Awake()
        {
            awake();
        }

        void Start()
        {
            // Registration waits for Start, so a requester is first asked for cards on the pass
            // after it starts.
            if (manager != null) manager.Register(this);
            start();
        }

        void OnDestroy()
        {
            // Uses the cached field, not the property, so destruction never searches the scene. A
            // requester that never found a manager has nothing to undo.
            if (rendererManager != null) rendererManager.Unregister(this);
            onDestroy();
        }

        protected virtual void awake() {}

        protected virtual void start() {}

        protected virtual void onDestroy() {}

        public void UpdateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            updateCards(cards);
        }

        protected abstract void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards);

        /// The composition's configuration of this pass, leased from the manager's factory when no layer below placed it yet.
        protected VisibilityConfiguration getConfig(IDictionary<DataComposition, VisibilityConfiguration> cards, DataComposition composition)
        {
            VisibilityConfiguration config;
            // A composition placed by an earlier requester keeps its configuration object, so this
            // requester's writes override it in place.
            if (!cards.TryGetValue(composition, out config))
            {
                var factory = manager != null ? manager.ConfigFactory : null;
                // Without a factory, a plain new configuration is made outside the factory's
                // lease.
                config = factory != null ? factory.GetConfiguration() : new VisibilityConfiguration();
                cards.Add(composition, config);
            }
            return config;
        }

        protected void setVisibility(IDictionary<DataComposition, VisibilityConfiguration> cards, DataComposition composition, GlobalTransform transform, bool show)
        {
            var config = getConfig(cards, composition);
            // The transform is stored even when show is false.
            config.Transform = transform;
            config.Show = show;
        }
    }
}
