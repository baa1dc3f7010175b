/*
 * Places a draft card's rendered copy at this UI object's position. While enabled, the component
 * is registered with the RendererManager as a render requester on layer 0. When the manager calls
 * UpdateCards with its per-composition visibility table, this model's composition gets an entry,
 * created from the manager's ConfigFactory if absent. That entry's transform is then set from this
 * object's global transform.
 */
using solnerex.core.archetypes;
using phoenix.subscription;
using solnerex.core.ui;
using System.Collections.Generic;
using solnerex.core.rendererManagement;
using solnerex.core;
using solnerex.core.rendererManagement.configData;
using solnerex.core.data.composition;
using System.Collections;
using phoenix.renderer.configData;

namespace phoenix.Draft
{
	public class DraftCard : Subscriber<ArchetypeComponent>, IRenderRequester
	{
		private RendererManager rendererManager;

		public DraftCard ()
		{
		}

        protected override void onEnable()
        {
            base.onEnable();
            Finder.FindOrThrow<RendererManager>().Register(this);
        }

	    protected override void onDisable()
	    {
	        base.onDisable();
            Finder.FindOrThrow<RendererManager>().Unregister(this);
	    }

	    public int	Layer
	    {
	        get { return 0; }
        }

		public void UpdateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
		{
			if (Model != null)
			{
				VisibilityConfiguration config;
				if (!cards.TryGetValue(Model.Composition, out config))
				{
					// Cached on first use, so the lookup happens once.
					if (rendererManager == null)
					{
						rendererManager = Finder.FindOrThrow<RendererManager>();
					}
					config = rendererManager.ConfigFactory.GetConfiguration();
					cards.Add(Model.Composition, config);
				}
				config.Transform = new GlobalTransform(transform);
			}
		}
	}
}
