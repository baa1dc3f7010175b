/*
 * Each frame, compares the current selection choice, when it is an IEntityListSelection, with the
 * one seen before and on any change raises onSelectionStop for the old one and onSelectionStart
 * for the new one.
 */
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.match.selection;
using phoenix.data;
using UnityEngine;

namespace phoenix.match.selection
{
	public class ReportEntitySelectionState : MonoBehaviour
	{
		[SerializeField]
		private UnityEventEntityListSelection onSelectionStart;
		[SerializeField]
		private UnityEventEntityListSelection onSelectionStop;
		[SerializeField]
		private bool waitForAnimationTimeline = true;
		
		private Selection selection;
		private MatchQueues matchQueues;
		private CurrentMatch currentMatch;

		private IEntityListSelection currentEntityTargetingSelection;

		private void Start()
		{
			Finder.FindOrThrow(out selection);
			Finder.FindOrThrow(out currentMatch);
			Finder.FindOrThrow(out matchQueues);
		}

		private void Update()
		{
			// While waitForAnimationTimeline is set and the current game's match queue is not
			// empty, the check is deferred, so events fire only once that queue drains.
			if (waitForAnimationTimeline && matchQueues.GetCount(currentMatch.GameID) > 0)
			{
				return;
			}

			var oldSelection = currentEntityTargetingSelection;
			currentEntityTargetingSelection = selection.CurrentChoice as IEntityListSelection;
			if (currentEntityTargetingSelection != oldSelection)
			{
				if (oldSelection != null)
				{
					onSelectionStop.Invoke(oldSelection);
				}
				if (currentEntityTargetingSelection != null)
				{
					onSelectionStart.Invoke(currentEntityTargetingSelection);
				}
			}
		}
	} 
}
