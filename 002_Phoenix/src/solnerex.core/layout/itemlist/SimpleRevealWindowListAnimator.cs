/*
 * Render requester that places each item of the sibling ItemList on the matching slot of the
 * layout configuration found on this transform. For every item it shows the card in detailed mode,
 * parented here and hintable, with this component's MOZ settings.
 */
using System; 
using solnerex.core.data.composition;
using solnerex.core.layout.bounds;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;
using UnityEngine;

namespace solnerex.core.layout.itemlist
{
	[RequireComponent(typeof (LayoutBounds))]
	public sealed class SimpleRevealWindowListAnimator : RenderRequester
	{
		ILayoutConfiguration Configuration { get; set; }
		ItemList list;
		public MOZType MOZBehavior = MOZType.HangersOnly;
		public MOZPosition MOZLocation = MOZPosition.PreferCenter;
		public override int Layer
		{
			get
			{
				return 144;
			}
		}

		protected override void awake()
		{
			list = GetComponent<ItemList> ();
			Configuration = global::GameObjectUtil.GetMonoInterface<ILayoutConfiguration>(transform);
		}

		protected override void updateCards(System.Collections.Generic.IDictionary<solnerex.core.data.composition.DataComposition, solnerex.core.rendererManagement.configData.VisibilityConfiguration> cards)
		{
			Configuration.UpdateLayoutConfiguration();
			// Nothing is configured until the layout has slots; item i always takes slot i, so the
			// layout needs at least as many slots as the list has items.
			if (this.Configuration.Layout.Transforms.Count > 0)
			{
				for (int i = 0; i < this.list.Data.Count; i++)
				{
					var viewModel = (DataComposition)list.Data[i];
					var config = (PhoenixMatchConfiguration)getConfig(cards, viewModel);
					Configuration.UpdateLayoutConfiguration();
					config.Transform = this.Configuration.Layout.Transforms[i].ToGlobal(this.transform);
					config.Show = true;
					config.Mode = DisplayMode.Detailed;
					config.Parent = this.transform;
					config.MOZConfig.Type = this.MOZBehavior;
					config.MOZConfig.Position = this.MOZLocation;
					config.Hintable = true;
				}
			}
		}
	}
}
