/*
 * Sets Time.timeScale to onTime or offTime by the isOn flag, on enable and on each Toggle call,
 * and restores scale 1 when disabled.
 */
using UnityEngine;

namespace phoenix.time
{
	internal class ToggleTime : MonoBehaviour
	{
		[SerializeField]
		private float offTime = 1f;

		[SerializeField]
		private float onTime = 1f;

		[SerializeField]
		private bool isOn;

		public void Toggle(bool value)
		{
			this.isOn = value;
			this.setTime();
		}

		private void OnEnable()
		{
			this.setTime();
		}

		private void setTime()
		{
			Time.timeScale = ((!this.isOn) ? this.offTime : this.onTime);
		}

		private void OnDisable()
		{
			Time.timeScale = 1f;
		}
	}
}
