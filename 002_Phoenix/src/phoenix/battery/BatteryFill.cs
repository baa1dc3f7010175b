/*
 * Sets an Animator float parameter from BatteryLevel.GetPercent() and reads it again every
 * refreshIncrement seconds, in a coroutine that loops until Unity stops it.
 */
using solnerex.core.battery;
using UnityEngine;

namespace phoenix.battery
{
	public class BatteryFill : MonoBehaviour {
		[SerializeField]
		private Animator animator;

		[SerializeField]
		private string targetParam = "Blend";

		[SerializeField]
        private float refreshIncrement = 2f;

        private System.Collections.IEnumerator Start()
        {
            while(true) {
                animator.SetFloat(targetParam, BatteryLevel.GetPercent());
                yield return new WaitForSeconds(refreshIncrement);
            }
        }
	}

}
