/*
 * Places the tutorial arrow over a match entity's card. It does this by overriding
 * getWorldPosition: the base command starts with a zero position. When the target entity and its
 * card are both found, the base's position member is overwritten with the card's transform
 * position. Otherwise the last stored position is returned unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.eventTriggers;
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.match;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace phoenix.eventTriggers.commands
{
	/// Points the tutorial arrow at an entity of the match, where its card is shown, after the delay.
	public class ShowArrowCommand : ShowArrowAtPositionCommand
	{
		protected readonly EntityID arrowTarget;

		/// <summary>
		/// SingleOrDefault gives null for an action with no entity ids, which skips the lookup; an
		/// action with more than one id throws here.
		/// </summary>
		public ShowArrowCommand(ShowArrow action) : this(action.WaitMilliseconds, action.Label, action.EntityIDs.SingleOrDefault(), action.Handle)
		{
		}

		public ShowArrowCommand(long delay, string text, EntityID target, ArrowID arrowID, bool showWhileDragging = false)
			: base(Vector3.zero, delay, arrowID, text, showWhileDragging)
		{
			arrowTarget = target;
		}

		protected override Vector3 getWorldPosition(IDictionary<DataComposition, VisibilityConfiguration> cards)
		{
			EntityComponent entity;
			VisibilityConfiguration config;
			if (arrowTarget != null && Finder.FindOrThrow<AnimationMatchData>().Entities.All.TryGetValue(arrowTarget, out entity)
				&& cards.TryGetValue(entity.Composition, out config))
			{
				// Writing the member rather than returning directly means a later call that cannot
				// find the card still returns this position.
				position = config.Transform.position;
			}
			return position;
		}
	}
}
