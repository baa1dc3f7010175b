/*
 * Configures renderers for the cards of the ItemList on the same object. On each update it
 * refreshes the layout configuration. For every list item it places the card at the layout
 * transform with the same index, converted to world space relative to the list, and applies the
 * fixed card rotation. It then shows the card in the chosen display mode, copies the MOZ settings,
 * and sets the grayscale from the stack when unowned cards are grayed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.layout;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;

using phoenix.cards;
using phoenix.data;
using phoenix.deckEditor;
using phoenix.deckeditor.data;
using phoenix.enums;
using phoenix.renderer;
using phoenix.renderer.configData;

namespace solnerex.core.layout.itemlist
{

	[RequireComponent(typeof(ItemList))]
	public sealed class DeckEditorListAnimator : RenderRequester
	{
		/// <summary>
		/// The rotation is multiplied on the right of the placed rotation, so the -90 degree turn
		/// about X happens in the card's own frame.
		/// </summary>
		private static readonly Quaternion cardOffset = Quaternion.Euler (-90, 0, 0);

		private ItemList list;

		public DisplayMode Mode;

		public float MOZDelay;

		public MOZType MOZType;

		public MOZPosition MOZPosition = MOZPosition.PreferCenter;

		public bool AnimateMOZ;

		[SerializeField] private bool grayUnowned;

		private ILayoutConfiguration Configuration { get; set; }

		protected override void awake () {
			base.awake ();

			this.list = this.GetComponent<ItemList> ();
			this.Configuration = global::GameObjectUtil.GetMonoInterface<ILayoutConfiguration>(this.transform);
		}

		protected override void updateCards (IDictionary<DataComposition, VisibilityConfiguration> cards) {
			this.Configuration.UpdateLayoutConfiguration();
			IList<LocalTransform> transforms = Configuration.Layout.Transforms;

			// Transforms are indexed by list position, so the layout must provide at least as many
			// transforms as the list has items.
			for (int i = 0; i < this.list.Data.Count; ++i) {
				var dataComposition = (DataComposition) this.list.Data [i];
				var config = (PhoenixConfiguration)base.getConfig(cards, dataComposition);
				config.Transform = transforms[i].ToGlobal(this.list.transform);
				config.Transform.rotation = config.Transform.rotation * cardOffset;
				config.Show = true;
				config.Mode = this.Mode;
				config.Parent = this.list.transform;

				config.MOZConfig.Delay = MOZDelay;
				config.MOZConfig.Type = MOZType;
				config.MOZConfig.Position = MOZPosition;
				config.MOZConfig.NoAnimate = !AnimateMOZ;

				// Grayscale stays 0 unless graying of unowned cards is enabled.
				var grayscale = 0f;
				if (grayUnowned) {
					grayscale = dataComposition.GetOne<ArchetypeStack>().GetGrayscale();
				}
				config.GetOne<GrayConfig>().Gray = grayscale;
			}
		}

		public override int Layer
		{
			get {return 0;}
		}
	}
}
