using UnityEngine;

namespace phoenix
{
	/// <summary>
	/// Allow a binding of the parent position of a card to the Animator animating the card
	/// </summary>
	public class CardStateAnimationPosition : MonoBehaviour
	{
		/// <summary>
		/// This is a plain data holder with no behaviour of its own.
		/// </summary>
		public Transform CurrentTransform; 
		public Animator PositionAnimator;
	}

}
