/*
 * Selects a lane from a Toggle. When the toggle's state differs from the cached state and the
 * toggle is now on, it stores this color in preferences and selects it on the model.
 */
using UnityEngine.UI;
using phoenix.preferences;
using UnityEngine;

namespace phoenix.campaign
{
	[RequireComponent(typeof(Toggle))]
    public class SetCampaignLaneToggle : SetCampaignLaneOnSelect
    {
		Toggle toggle;
		/// <summary>
		/// Starts false, so the first call made while the toggle is on counts as a change.
		/// </summary>
		bool cachedToggleStatus = false;

		protected override void selectCampainLaneColor()
		{
			if (toggle == null)
			{
				toggle = GetComponent<Toggle>();
			}

			if(cachedToggleStatus != toggle.isOn)
			{
				cachedToggleStatus = toggle.isOn;

				if (toggle.isOn)
				{
					Prefs.Instance.SelectedCampaignNode.Set((int)color);
					model.SelectedNodesColor = color;
				}
			}
		}
    }
}
