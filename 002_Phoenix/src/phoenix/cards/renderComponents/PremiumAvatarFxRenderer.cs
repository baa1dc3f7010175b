using System.Linq;
using phoenix.match.data.player;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
	/// <summary>
	/// For premium avatars, instantiates a prefab with effects for that specific avatar art.
	/// </summary>
	public class PremiumAvatarFxRenderer : Subscriber<AvatarData>
	{
		protected override void modelChanged() {
			base.modelChanged();

			// If we previously instantiated an instance, get rid of it.
			if( instance != null ) {
				Destroy( instance );
				instance = null;
			}

			if( !Model.AvatarIsPremium ) {
				return;
			}

			// Each folder is a format string that takes the avatar image name. The first prefab
			// found across the folders is used, and finding none means no effect.
			var prefab = fxPrefabFolders.Select( a => string.Format( a, Model.AvatarImage ) ).SelectMany( Resources.LoadAll<GameObject> ).FirstOrDefault();
			if( prefab != null ) {
				instance = Instantiate( prefab );
				instance.transform.SetParent( transform, false );
			}
		}

		[SerializeField, Tooltip("Folders in which to search for premium avatar effects prefabs.")]
		private string[] fxPrefabFolders = new string[0];

		private GameObject instance;
	}
}
