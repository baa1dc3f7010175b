using UnityEngine;

namespace phoenix.cards.renderComponents
{
	/// A material on the object that shows an image (a card's art).
	public interface IImageMaterial
	{
		/// <summary>
		/// Sets the texture this material draws as the image.
		/// </summary>
		void SetImage(Texture image);
	}
}
