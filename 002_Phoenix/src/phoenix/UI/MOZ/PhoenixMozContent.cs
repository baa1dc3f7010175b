/*
 * Shows the MOZ card inside a canvas. It displays a full clone of the target's archetype, using
 * the one in an ArchetypeStack when there is one. It sets the shown card's gray value to zero,
 * turns its collider off, parents it under the target parent and fixes its rotation. Base
 * repositioning can be switched off from the Inspector. The content canvas is looked up lazily.
 */
using UnityEngine;
using System.Collections;
using phoenix;
using solnerex.core.ui.moz.canvasspace;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;
using System.Collections.Generic;
using solnerex.core.ui;
using solnerex.core.rendererManagement;
using phoenix.renderer.configData;
using phoenix.data;
using solnerex.core.archetypes;
using phoenix.deckEditor;
using System.Linq;
using solnerex.core.Extensions;
using phoenix.cards;

namespace phoenix.UI.MOZ{
	public sealed class PhoenixMozContent : MozCanvasContentRendererBase
	{
		public override int Layer
		{
			get
			{
				return 512;
			}
		}
		[SerializeField]
		bool ignoreRepositioning;

		public override Canvas ContentCanvas {
			get {
				// GetComponentsInParent lists this object first and then walks upward, so
				// LastOrDefault picks the outermost ancestor Canvas; the base getter then reads
				// the filled field.
				if(contentCanvas == null)
				{
					contentCanvas = GetComponentsInParent<Canvas>().LastOrDefault();
				}
				return base.ContentCanvas;
			}
		}

		// rig for gray situation...
		protected override void updateCards ( IDictionary< DataComposition, VisibilityConfiguration > cards )
		{
			base.updateCards(cards);
			// This runs after the base update, so the shown data's gray value always ends at 0,
			// whatever the base pass set.
			var visConfig = getConfig(cards, currentlyShownData);
			if(visConfig.Has<GrayConfig>())
			{
				visConfig.GetOne<GrayConfig>().Gray = 0;
			}
		}

		protected override void updateRenderConfigData ( VisibilityConfiguration visConfig )
		{
			base.updateRenderConfigData(visConfig);

			// The cast expects a PhoenixConfiguration, such as the one built in
			// generateMockRenderConfigData; any other type throws InvalidCastException.
			PhoenixConfiguration cardConfig = (PhoenixConfiguration)visConfig;
			
			// we're not currently using mouse detection
			cardConfig.ColliderDisabled = true;

			cardConfig.Parent = targetParent;

			// This replaces any rotation the base update gave the transform, so the card always
			// sits at -90 degrees about X.
			cardConfig.Transform.rotation = Quaternion.Euler(-90f,0f,0f);
		}

		protected override void setRootScreenPosition(Vector2 newRootScreenPosition)
		{
			if(!ignoreRepositioning)
				base.setRootScreenPosition(newRootScreenPosition);
		}

		protected override DataComposition generateShownDataForTargetData(DataComposition targetData)
		{
			// If this particular cards archetype is within a stack, use this instead where possible (to reflect current card state)
			ArchetypeStack targetStack = null;
			// Both branches return a full clone, so the displayed data is a composition separate
			// from targetData; the fallback's GetOne expects a PhoenixArchetype to be present.
			if(targetData.TryGetOne<ArchetypeStack>(out targetStack))
			{
				return targetStack.Archetype.FullClone();
			}
			else
			{
				PhoenixArchetype archetype = targetData.GetOne<PhoenixArchetype>();
				return archetype.FullClone();
			}
		}

		protected override VisibilityConfiguration generateMockRenderConfigData()
		{
			PhoenixConfiguration cardConfig = new PhoenixConfiguration(false, true);

			DataComposition dataComp = new DataComposition( cardConfig);

			return cardConfig;
		}
	}
}
