using solnerex.core;
using phoenix.match.data.player;
using UnityEngine;

namespace phoenix.match.animation.playmat
{
	/// <summary>
	/// Manager script for the avatar image
	/// </summary>
	public class AvatarSlideinImageRenderer : MonoBehaviour
	{
		//the folder for the avatar images
		[SerializeField]
		string imageFolder = "AvatarImages/cards";

		//the file path pattern for the images, effectively Folder, File
		[SerializeField]
		string filePattern = "{0}/{1}";

		//the ending of file titles
		[SerializeField]
		string suffix = "_card";

		//the reference of our renderer
		MeshRenderer mesh;

		//a link to the animation match data singleton
		AnimationMatchData match;

		//the avatar name from our avatar
		string avatarName;

		//boolean for if this is player one's avatar
		public bool IsPlayerOneAvatar;

		/// <summary>
		/// Awake this instance
		/// </summary>
		void Awake ()
		{
			//get our animation match data
			Finder.TryFind<AnimationMatchData> (out this.match);

			//and our mesh renderer
			mesh = GetComponent<MeshRenderer> ();
		}

		/// <summary>
		/// Starts this instance
		/// </summary>
		void Start ()
		{
			//setup our avatar name variable based on whether or not it is one or two
			avatarName = (IsPlayerOneAvatar) ? match.Entities.Player1.Player.GetOne<AvatarData> ().AvatarName : match.Entities.Player2.Player.GetOne<AvatarData> ().AvatarName;

			//cleanup the name
			avatarName = avatarName.Replace (" ", string.Empty);

			//create our file path for the image and load it
            string file = string.Format("{0}{1}", avatarName, suffix);
            // Only the file part is lowercased and spaces were removed earlier, so "Ash Wolf"
            // becomes "AvatarImages/cards/ashwolf_card" while the folder keeps its case.
            string path = string.Format(filePattern, imageFolder, file.ToLower ());
			// Resources.Load returns null for a missing path, and the material then gets a null
			// texture instead of an error. The second material slot must exist.
			Texture texture = (Texture)Resources.Load (path);

			//and set it to our materials image
			mesh.materials [1].SetTexture ("_MainTex", texture);
		}
	}
}
