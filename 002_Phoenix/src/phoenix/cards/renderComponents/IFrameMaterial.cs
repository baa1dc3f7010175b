/*
 * Declares one operation that assigns a frame texture to the implementer.
 */
using UnityEngine;

namespace phoenix.cards.renderComponents
{
	internal interface IFrameMaterial
	{
		void SetFrameTexture(Texture frame);
	}
}
