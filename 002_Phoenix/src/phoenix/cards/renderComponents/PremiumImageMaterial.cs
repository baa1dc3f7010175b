using System.Collections.Generic;

using phoenix.data.Cards;

using UnityEngine;


namespace phoenix.cards.renderComponents
{
	/// <summary>
	/// Selects a premium image material on a frame that displays card or set art, or animation.
	/// </summary>
    sealed class PremiumImageMaterial : VersionedSubscriber<ImageLookup>
    {
		/// <summary>
		/// Adds the type data version so a premium change on the card type also triggers
		/// dirtyUpdate, not only image lookup changes.
		/// </summary>
		protected override ulong version { get { return base.version + typeData.Version; } }
		
		protected override void modelChanged() {
			base.modelChanged();
			// typeData must be set here before version or dirtyUpdate read it.
			Model.GetOne( out typeData );
		}

		void Awake() {
			// get a default material.
			Material[] materials = GetComponent<Renderer>().sharedMaterials;
			// default material is always last... no idea why.
			defaultMaterial = materials[ materials.Length - 1 ];
		}

		protected override void dirtyUpdate() {
			// A null image name leaves the material slot untouched.
			if( Model.ImageName != null ) {
				// premium materials are named after the image with the suffix "_premium"
				if( typeData.IsPremium ) {
					// Slot 1 holds the image material. Premium uses the per-image material, and
					// non-premium restores the default and sets the texture.
					GetComponent<ISharedMaterial>().SetInstance( getPremiumMaterial(), 1 );
				}
				else {
					GetComponent<ISharedMaterial>().SetInstance( defaultMaterial, 1 );
					Texture tex = ImageMaterial.LoadAsset<Texture>( Model.ImageName, imageFolders );
					if( tex != null ) {
						GetComponent<IImageMaterial>().SetImage( tex );
					}
					else {
						// Missing assets are reported only in the editor.
						if( Application.isEditor ) {
							Debug.LogError( string.Format( "Failed to load image for {0}", Model.ImageName ), this );
						}
					}
				}
			}
		}

		private Material getPremiumMaterial() {
			string name = Model.ImageName + "_premium";
			Material result = ImageMaterial.LoadAsset<Material>( name, materialFolders );
			// A fresh instance is made on each call. On failure null is returned.
			if( result != null ) {
				result = Object.Instantiate( result );
			}
			else {
				if( Application.isEditor ) {
					Debug.LogError( string.Format( "Failed to load material for {0}", name ), this );
				}
			}
			return result;
		}

		[SerializeField]
		private List<string> imageFolders = new List<string>() { "CardImages/{0}" };

		[SerializeField]
		private List<string> materialFolders = new List<string>() { "CardMaterials/{0}" };

		private CardTypeData typeData;
		private Material defaultMaterial;
	}
}
