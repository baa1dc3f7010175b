/*
 * Holds a blocking flag that callers poll each frame. It starts true and is cleared by
 * UnblockAnimation or when the component is disabled.
 */
using UnityEngine;

namespace phoenix
{
	public class BlockingAnimation : MonoBehaviour
	{
		private bool blocking = true;


		public bool Blocking
		{
			get { return blocking; }
			set { blocking = value; }
		}

		void OnDisable()
		{
			// Disabling clears the flag so coroutines polling Blocking stop waiting.
			blocking = false;
		}

		public void UnblockAnimation()
		{
			blocking = false;
		}

		public void BlockAnimation()
		{
			if(!gameObject.activeSelf)
			{
				Debug.LogWarning("BlockAnimation called on an inactive GameObject");
			}

			blocking = true;
		}
	}
}
