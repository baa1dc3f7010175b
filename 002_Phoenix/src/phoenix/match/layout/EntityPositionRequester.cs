/*
 * Writes this object's world transform and display settings into the render configuration of the
 * entity given by the sibling SubscriptionProvider, on each updateCards call while the component
 * is enabled. awake caches the provider, the transform and the layer as an int, and OnEnable and
 * OnDisable turn reporting on and off.
 */
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.match.layout
{
	[RequireComponent(typeof(SubscriptionProvider))]
	public sealed class EntityPositionRequester : RenderRequester
	{
		public MatchCardLayer layer;
		public bool ShowEntity;
		public DisplayMode Mode = DisplayMode.Simple;

		public MOZType MOZType;
		public float MOZDelay = 0.4f;

		private SubscriptionProvider provider;
		private bool reportPosition;
		private Transform myTransform;

		private int layerInt;

		public override int Layer
		{
			get
			{
				return layerInt;
			}
		}

		protected override void awake()
		{
			provider = GetComponent<SubscriptionProvider>();
			myTransform = transform;
			// Layer returns only this cached value, so changing layer after awake does not change
			// Layer.
			layerInt = (int)layer;
		}

		private void OnEnable()
		{
			reportPosition = true;
		}

		private void OnDisable()
		{
			reportPosition = false;
		}

		protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
		{
			// Does nothing while disabled or when no entity is subscribed.
			if(reportPosition && provider.Data != null)
			{
				var cardConfiguration = (PhoenixConfiguration)getConfig(cards, provider.Data);
				cardConfiguration.Transform = new GlobalTransform(myTransform);
				cardConfiguration.Show = ShowEntity;
				cardConfiguration.Mode = Mode;
				cardConfiguration.MOZConfig.Delay = MOZDelay;
				cardConfiguration.MOZConfig.Type = MOZType;
			}
		}
	}
}
