/*
 * Shows an integer as grouped text (format N0) on either a FreeType text area or a UI Text, and
 * can count the shown number up or down to a new value over time. SetValue either writes the value
 * at once or restarts a coroutine that waits, reads the number back from the label and
 * interpolates toward the target.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI
{
	internal class AnimatedNumericText : MonoBehaviour
	{
		[SerializeField]
		private float intPerSecond = 50f;

		[SerializeField]
		private float delay = 1f;

		private FreeTypePluginTextArea textArea;
		private Text uiTextArea;
		private Coroutine animatedRoutine;

		private void Start()
		{
			this.textArea = base.GetComponent<FreeTypePluginTextArea>();
			if (textArea == null)
			{
				this.uiTextArea = base.GetComponent<Text>();
			}
		}

		public void SetValue(int newValue, bool snap)
		{
			if (snap)
			{
				text = newValue.ToString("N0");
				return;
			}

			if (animatedRoutine != null)
			{
				StopCoroutine(animatedRoutine);
			}

			animatedRoutine = StartCoroutine(animateTo(newValue));
		}

		IEnumerator animateTo(int newValue)
		{
			yield return new WaitForSeconds(this.delay);

			// The count starts from whatever the label currently shows, not from a stored value.
			int current = int.Parse(this.text.Replace(",", string.Empty), NumberStyles.Number, CultureInfo.CurrentCulture);
			int delta = Math.Abs(newValue - current);
			float startTime = Time.time;
			// Duration grows with distance: going from 100 to 600 at 50 per second takes 10
			// seconds. Equal values give zero, so the loop is skipped and only the final value is
			// written.
			float duration = delta / intPerSecond;
			while (Time.time < startTime + duration)
			{
				float percent = (Time.time - startTime) / duration;
				int frameValue = Mathf.RoundToInt(Mathf.Lerp(current, newValue, percent));
				this.text = frameValue.ToString("N0");

				yield return null;
			}

			// Writes the exact target after the loop, because the last frame's interpolation
			// usually stops short of it.
			this.text = newValue.ToString("N0");
		}


		/// <summary>
		/// Gets or sets the localized text of the label.
		/// </summary>
		/// <value>The text that will be displayed by the label.</value>
		private string text
		{
			get { return textArea != null ? textArea.Text : uiTextArea.text; }
			set
			{
				if (textArea != null)
				{
					textArea.Text = value;
				}
				else
				{
					uiTextArea.text = value;
				}
			}
		}


	}
}
