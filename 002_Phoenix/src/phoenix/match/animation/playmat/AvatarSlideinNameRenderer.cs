using solnerex.core;
using phoenix.match.data.player;
using UnityEngine;

namespace phoenix.match.animation.playmat
{
	/// <summary>
	/// Manager script for the avatar name text
	/// </summary>
	public class AvatarSlideinNameRenderer : MonoBehaviour
	{
		//our label for drawing the name of the avatar
		FreeTypePluginTextArea label;

		//a link to our animation match data singleton
		AnimationMatchData match;

		//bool for whether or not this is our first avatars name
		public bool IsPlayerOneAvatar;

		/// <summary>
		/// Awake this instance
		/// </summary>
		void Awake ()
		{
			//get our animation match data
			Finder.TryFind<AnimationMatchData> (out this.match);

			//get our avatar label component
			label = GetComponent<FreeTypePluginTextArea> ();
		}

		/// <summary>
		/// Starts this instance
		/// </summary>
		void Start ()
		{
			//check which user is our avatar and set the text as it's name
			label.Text = (IsPlayerOneAvatar) ? match.Entities.Player1.Player.GetOne<AvatarData> ().AvatarName : match.Entities.Player2.Player.GetOne<AvatarData> ().AvatarName;
		}
	}
}
