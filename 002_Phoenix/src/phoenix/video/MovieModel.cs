using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.video
{
	/// <summary>
	/// Serializable lets Unity store this as an inspector field on MovieDataInit.
	/// </summary>
	[System.Serializable]
	public class MovieModel : DataComponent
	{
		public string MovieTexture;		// path to a texture relative to the resource folder.
		public string AudioClip;		// path to an audio clip relative to the resource folder.
	}
}
