using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI.widgits
{
	/// Counts its text up to an amount over a short time (a currency reward being granted).
	public class CountdownSpinner : MonoBehaviour
	{
		[SerializeField]
		private Text text;

		[SerializeField]
		private float duration = 1f;

		private int target;
		private float elapsed;

		public void SetAmount(int amount)
		{
			target = amount;
			elapsed = 0f;
			// Each call restarts the count from zero.
			show(0);
		}

		private void Update()
		{
			if (elapsed < duration)
			{
				elapsed += Time.deltaTime;
				// Progress is clamped to 1, so the last step shows exactly the target, and a zero
				// duration jumps straight to it. For example, 500 over 1s reads 150 at 0.3s.
				show(Mathf.RoundToInt(target * Mathf.Clamp01(duration > 0f ? elapsed / duration : 1f)));
			}
		}

		private void show(int amount)
		{
			if (text != null)
			{
				text.text = amount.ToString();
			}
		}
	}
}
