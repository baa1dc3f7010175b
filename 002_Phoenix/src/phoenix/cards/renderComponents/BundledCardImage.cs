using System;
using phoenix.bundles;
using phoenix.data;
using phoenix.data.Cards;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
	/** An image name helper for use with our bundling process.
	 * 
	 * Assigns images names to AssetBundleTexture
	 * components based on the image name.
	 */
	public class BundledCardImage : VersionedSubscriber<ImageLookup>
	{
		protected override void dirtyUpdate() {
			string imageName = Model.ImageName;
			// A null or empty name loads nothing and leaves abt untouched.
			if( !string.IsNullOrEmpty( imageName ) ) {
				// filePattern wraps the name, e.g. pattern "{0}_art" with name "dragon" gives
				// "dragon_art".
				string filename = String.Format( filePattern, imageName );
				abt.LoadAsset( filename );
			}
		}

		[SerializeField]
		private AssetBundleTexture abt;

		[SerializeField]
		private string filePattern = "{0}";
	}
}
