using UnityEngine;

namespace phoenix.match
{
	/// The look of the match's targeting arrow, set on its prefab: the arc's height and points, the line's width, the tail's
	/// material and the arrow head's texture (registered as the line's end cap under the prefab's name).
	public class ArcArrowTemplate : MonoBehaviour
	{
		public float CurveHeight;

		/// <summary>
		/// Two points and width one unless the prefab sets other values.
		/// </summary>
		public int PointCount = 2;

		public int Width = 1;

		public Material TailMaterial;

		public Texture2D ArrowHead;
	}
}
