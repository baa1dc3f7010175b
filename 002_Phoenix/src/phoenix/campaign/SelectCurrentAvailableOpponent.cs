using solnerex.core.data.subscribers.subscribers;
using UnityEngine;

namespace phoenix.campaign
{
    /// <summary>
    /// Selects the campaign node when its opponent is available.
    /// </summary>
	[RequireComponent(typeof(SetSelectedCampaignNode))]
	public sealed class SelectCurrentAvailableOpponent : VersionedSubscriber<IsAvailableData>
	{
		/// <summary>
		/// Runs when the data version changes. It selects on availability but never clears the
		/// selection.
		/// </summary>
		protected override void dirtyUpdate()
        {
			if (this.model.IsAvailable)
			{
				base.GetComponent<SetSelectedCampaignNode>().SetSelectedComposition();
			}
		}
	}
}
