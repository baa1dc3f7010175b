using System.Collections.Generic;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
	static class ImageMaterial
	{
		public const string LOW_QUALITY_IMAGE_MATERIAL_ADD = "_MINSPEC";
		/// <summary>
		/// Loads an asset by populating a list of parameterized resource paths with the image name.
		/// </summary>
		public static T LoadAsset<T>(string imageName, IEnumerable<string> paths) where T: Object {
			T asset = default(T);
			foreach( var path in paths ) {
				var assetPath = string.Format( path, imageName );
				asset = Resources.Load<T>( assetPath );
				if( asset != null ) {
					break;
				}
			}
			return asset;
		}
	}
}
