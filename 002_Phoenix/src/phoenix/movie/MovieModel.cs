/*
 * Names the movie texture, an optional audio clip and an audio category that defaults to
 * Cinematics.
 */
using System;
using solnerex.core.data.composition;

namespace phoenix.movie
{
	[Serializable]
	public class MovieModel : DataComponent
	{
	    public string MovieTexture;
	    public string AudioClip;
	    public string AudioCategory = "Cinematics";		
	}
}
