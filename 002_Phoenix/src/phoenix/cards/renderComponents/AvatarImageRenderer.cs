using System.Linq;
using phoenix.match.data.player;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
	/// <summary>
	/// Selects an avatar image and material based on an avatar's data.
	/// </summary>
	[RequireComponent(typeof(CardFrameMaterial))]
	public class AvatarImageRenderer : Subscriber<AvatarData>
	{
		/// <summary>
		/// Material name shared by every non-premium avatar. Premium avatars load a material named
		/// after their own image.
		/// </summary>
		const string DefaultAvatarImageMaterial = "default";

		protected override void start() {
			base.start();
			cardFrameMaterial = GetComponents<CardFrameMaterial>().FirstOrDefault(a => a.MaterialIndex == materialIndex);
		}

		protected override void modelChanged() {
			base.modelChanged();

			// The premium avatars use a mesh custom rigged for that avatar. That mesh has a material
			// driven by the image name, so we have to load it for all avatars, not just non-premium ones.
			var materialImage = Model.AvatarIsPremium ? Model.AvatarImage : DefaultAvatarImageMaterial;
			var materialAsset = ImageMaterial.LoadAsset<Material>( materialImage, avatarMaterialFolders );
			// The loaded asset is instantiated so the shared asset is not modified. A failed load
			// yields null and a warning.
			var material = materialAsset != null ? Instantiate( materialAsset ) : null;

			if( material == null ) {
				Debug.LogWarningFormat( "Failed to load avatar image material {0}.", materialImage );
			}

			cardFrameMaterial.SetInstance( material, materialIndex );

			// Only non-premium avatars have an image, which is provided by the material above.
			if( !Model.AvatarIsPremium ) {
				// Loaded from the image folders, not the material folders used above. A missing
				// texture only logs and leaves the current image in place.
				var image = ImageMaterial.LoadAsset<Texture>( Model.AvatarImage, avatarImageFolders );

				if( image != null ) {
					cardFrameMaterial.SetImage(image);
				}
				else {
					Debug.LogWarningFormat( "Failed to load avatar image texture {0}.", Model.AvatarImage );
				}
			}
		}

		[SerializeField, Tooltip("The folder to search for avatar images.")]
		private string[] avatarImageFolders = new string[0];

		[SerializeField, Tooltip("The folder to search for avatar materials.")]
		private string[] avatarMaterialFolders = new string[0];

		[SerializeField, Tooltip("The material index to which to apply this renderer.")]
		private int materialIndex;

		private CardFrameMaterial cardFrameMaterial;
	}
}
