using phoenix.match.data.player;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
	/// <summary>
	/// If the avatar is premium, instantiates an adornment prefab on top of the mesh.
	/// </summary>
	public class PremiumAvatarInstantiator : Subscriber<AvatarData>
	{
		public PremiumAvatarInstantiator()
		{
		}

		protected override void modelChanged() {
			base.modelChanged();

			// The previous adornment is destroyed first so switching avatars never stacks copies.
			// Non-premium avatars end with none.
			if( instance != null ) {
				Destroy( instance );
				instance = null;
			}

			if( !Model.AvatarIsPremium ) {
				return;
			}

			instance = Instantiate( premiumAdditionPrefab );
			// Passing false keeps the prefab's local transform relative to this object.
			instance.transform.SetParent( transform, false );
		}

		[SerializeField, Tooltip("The prefab to instantiate to add additional adornment to a premium avatar.")]
		private GameObject premiumAdditionPrefab;

		private GameObject instance;
	}
}
