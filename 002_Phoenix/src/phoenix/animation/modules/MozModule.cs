/*
 * Render module that copies the Type and Position set on this component into the MOZConfig of the
 * card's configuration each time UpdateCard runs. It runs at execution order 96.
 */
using UnityEngine;
using phoenix.renderer;
using phoenix.renderer.configData;
using solnerex.core.rendererManagement.configData;
using core.animations;
using phoenix.match;
using solnerex.core.data.composition;

namespace phoenix.animation.modules
{
	internal class MozModule : RenderRootModule
	{
		public phoenix.renderer.configData.MOZType Type = phoenix.renderer.configData.MOZType.None;
		public phoenix.renderer.configData.MOZPosition Position;

		public override void UpdateCard(RenderRoot root, DataComposition card, VisibilityConfiguration config)
		{
			// Requires the configuration to be a DataComponent that carries a MOZConfig.
			MOZConfig mozConfig = ((DataComponent)config).GetOne<MOZConfig>();
			mozConfig.Type = Type;
			mozConfig.Position = Position;
		}

		protected override int ExecutionOrder => 96;
	}
}
