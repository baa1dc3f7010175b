using UnityEngine;

namespace phoenix.cards.renderComponents
{
	/// The object's renderer, whose material at an index can be swapped for another (a premium one).
	public interface ISharedMaterial
	{
		/// <summary>
		/// index selects which of the renderer's material slots receives instance.
		/// </summary>
		void SetInstance(Material instance, int index);
	}
}
