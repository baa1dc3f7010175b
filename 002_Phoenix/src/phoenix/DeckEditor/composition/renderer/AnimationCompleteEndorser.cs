/*
 * Holds one flag that Endorse raises and Reset lowers; nothing else here changes it.
 */
using UnityEngine;

namespace phoenix.DeckEditor.composition.renderer
{
	class AnimationCompleteEndorser : MonoBehaviour
	{
		public bool Endorsed { get; private set; }
		public void Reset()
		{
			Endorsed = false;
		}
		public void Endorse()
		{
			Endorsed = true;
		}
	}
}
