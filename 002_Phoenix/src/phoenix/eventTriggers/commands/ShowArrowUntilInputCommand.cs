/*
 * Arrow command that stays up until the player clicks. After the base command shows the arrow, it
 * waits for mouse input and then hides the arrow with the same ID. One constructor targets an
 * entity; the other pins the arrow to a fixed world position and passes no target.
 */
using solnerex.core.match;
using UnityEngine;
using solnerex.core.eventTriggers;
using solnerex.core.eventTriggers.clientActions;
using System.Collections;
using System.Collections.Generic;
using phoenix.match.layout;
using solnerex.core.commands;

namespace phoenix.eventTriggers.commands
{
	public class ShowArrowUntilInputCommand : ShowArrowCommand
	{
		public ShowArrowUntilInputCommand(long delay, string text, EntityID target, ArrowID arrowID, bool showWhileDragging = false):base(delay, text, target, arrowID, showWhileDragging)
		{
			
		}
		public ShowArrowUntilInputCommand(Vector3 position, long delayMS, ArrowID arrowID, string optionalText = null, bool showWhileDragging = false): base(delayMS, optionalText, null, arrowID, showWhileDragging)
		{
			this.position = position;
		}

		protected override IEnumerator execute()
		{
			yield return base.execute();
			yield return new WaitForMouseCommand();
			yield return new HideArrowCommand(new HideArrow(arrowID));
		}
		
		protected override Vector3 getWorldPosition(IDictionary<solnerex.core.data.composition.DataComposition, solnerex.core.rendererManagement.configData.VisibilityConfiguration> cards)
		{
			// With an entity target, the base lookup in the card table is used; the stored
			// position applies only to the targetless constructor.
			if (arrowTarget != null)
			{
				return base.getWorldPosition(cards);
			}
			return position;
		}
	}
}
