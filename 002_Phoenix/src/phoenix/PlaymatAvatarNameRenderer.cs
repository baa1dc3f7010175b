/*
 * On each model change, writes the avatar's AvatarGameTextTitle into a UI Text when it is
 * non-empty, otherwise AvatarName.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix
{
	public class PlaymatAvatarNameRenderer : Subscriber<phoenix.match.data.player.AvatarData>
	{
		private Text text;

		private void Awake()
		{
			text = GetComponent<Text>();
		}

		protected override void modelChanged()
		{
			if (!string.IsNullOrEmpty(base.Model.AvatarGameTextTitle))
			{
				text.text = base.Model.AvatarGameTextTitle;
			}
			else
			{
				text.text = base.Model.AvatarName;
			}
		}
	}
}
