using UnityEngine;

using phoenix.data.context;
using phoenix.command;
using phoenix.match.notifications;

namespace phoenix.UI.globalNav
{
	/// <summary>
	/// This class is used to pass a reference to a 
	/// StreakProgressToaster onto an existing toast 
	/// with a streak starting value. The only way 
	/// to get this start value is from PhoenixGameCompleted. 
	/// Because it is passed as a Context to the prefab, it is 
	/// not accessable from the Inspector.
	/// </summary>
	public class SetStreakFromRewards : MonoBehaviour
	{
		bool initialized;

		public void Initialize()
		{
			// Runs once. Later calls do nothing, even when the first call found no toaster.
			if (!initialized) {

				RewardsContainerContext rewardContainerContext = ContextObjectUtil.GetContextObjectByComponent<RewardsContainerContext>("GoToRewardsContext");
				PhoenixGameCompleted phoenixGameCompleted = rewardContainerContext.iCanHasRewards as PhoenixGameCompleted;
				// Other reward sources are skipped; only a completed game carries the streak start
				// value.
				if (phoenixGameCompleted != null)
				{
					StreakToaster streakToaster = solnerex.core.Finder.TryFind<StreakToaster>();
					if (streakToaster == null)
					{
						Debug.LogWarning("Could not find streak renderer.");
					}
					else
					{
						streakToaster.Show(phoenixGameCompleted);
					}
				}		

				initialized = true;
			}
		}


	}
}
