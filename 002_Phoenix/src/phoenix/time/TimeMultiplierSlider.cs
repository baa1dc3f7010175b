/*
 * While its slider is active in the hierarchy, sets Time.timeScale each frame from the slider
 * value through an exponential curve; the scale goes back to 1 when that active state changes or
 * the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.time
{
	internal class TimeMultiplierSlider : MonoBehaviour
	{
		[SerializeField]
		private Slider slider;

		[SerializeField]
		private float baseNumber = 2f;

		[SerializeField]
		private float exponentMultiplier = 1f;

		[SerializeField]
		private float multiplier = 1f;

		private bool sliderActive;

		public float SetExponential(float power)
		{
			// With defaults, slider value 3 gives 2^3 * 1 = 8x speed and value 0 gives 1.
			return Mathf.Pow(this.baseNumber, power * this.exponentMultiplier) * this.multiplier;
		}

		private void OnDisable()
		{
			this.release();
		}

		private void Update()
		{
			bool activeInHierarchy = this.slider.gameObject.activeInHierarchy;
			if (this.sliderActive != activeInHierarchy)
			{
				this.release();
				this.sliderActive = activeInHierarchy;
			}
			if (this.sliderActive)
			{
				Time.timeScale = this.SetExponential(this.slider.value);
			}
		}

		private void release()
		{
			Time.timeScale = 1f;
		}
	}
}
