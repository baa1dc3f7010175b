/*
 * Render module that writes the float Mode, rounded to an integer, as the DisplayMode of the
 * card's PhoenixConfiguration. It runs at execution order 96.
 */
using core.animations;
using phoenix.match;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.animation.modules
{
	public class CardModeModule : RenderRootModule
	{
		/// <summary>
		/// Rounded on use, so 1.4 gives mode 1 and 1.6 gives mode 2.
		/// </summary>
		public float Mode;

		public override void UpdateCard(RenderRoot root, DataComposition card, VisibilityConfiguration config)
		{
			((PhoenixConfiguration)config).Mode = (DisplayMode)Mathf.RoundToInt(Mode);
		}

		protected override int ExecutionOrder => 96;
	}
}
