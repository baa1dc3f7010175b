/*
 * Every frame and on each model change, rewrites the Text label with the model's remaining time,
 * choosing a long, medium or short localized format by millisecond thresholds. At zero it invokes
 * onTimeExpired once and clears the label; a new model resets that once-only guard.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace phoenix.time
{
	[RequireComponent(typeof (Text))]
	public class CountdownTimerRenderer : Subscriber<CountdownTimerData>
	{
		[SerializeField]
		private UnityEvent onTimeExpired;

		private bool onTimeExpiredFired;

		private Text textField;

		[SerializeField]
		private string longLabel = "{0}";

		[SerializeField]
		private string longFormatLoc = "d";

		[SerializeField]
		[TimeSpanAttribute]
		private int longFormatThreshold = (int)new TimeSpan(1, 0, 0, 0).TotalMilliseconds;

		[SerializeField]
		private string mediumLabel = "{0}";

		[SerializeField]
		private string mediumFormatLoc = "h";

		[SerializeField]
		[TimeSpanAttribute]
		private int mediumFormatThreshold = (int)new TimeSpan(6, 0, 0).TotalMilliseconds;

		[SerializeField]
		private string shortLabel = "{0}";

		[SerializeField]
		private string shortFormatLoc = "h:m:s";

		/// <summary>
		/// Seconds component of the last rendered value; -1 forces the first render.
		/// </summary>
		private int oldSeconds = -1;

		protected override void start()
		{
			base.start();
			this.textField = base.GetComponent<Text>();
		}

		protected override void update()
		{
			base.update();
			this.setTimeLabel();
		}

		protected override void modelChanged()
		{
			base.modelChanged();
			this.onTimeExpiredFired = false;
			this.setTimeLabel();
		}

		private void setTimeLabel()
		{
			if (base.Model == null)
			{
				return;
			}
			TimeSpan timeRemaining = base.Model.TimeRemaining;
			if (timeRemaining.Equals(TimeSpan.Zero))
			{
				this.timeExpired();
				return;
			}
			// Skips the redraw while the seconds component is unchanged, so the text is rebuilt
			// about once a second rather than every frame.
			if (timeRemaining.Seconds == this.oldSeconds)
			{
				return;
			}
			this.oldSeconds = timeRemaining.Seconds;
			string input;
			string input2;
			// Thresholds are checked largest first: with defaults, 2 days uses the d format, 10
			// hours is over 6 hours and uses h, and 3 hours falls to h:m:s.
			if (timeRemaining.TotalMilliseconds > (double)this.longFormatThreshold)
			{
				input2 = this.longFormatLoc;
				input = this.longLabel;
			}
			else if (timeRemaining.TotalMilliseconds > (double)this.mediumFormatThreshold)
			{
				input2 = this.mediumFormatLoc;
				input = this.mediumLabel;
			}
			else
			{
				input2 = this.shortFormatLoc;
				input = this.shortLabel;
			}
			this.textField.text = string.Format(L.LT(input), TimeSpanExtensions.ToString(timeRemaining, L.LT(input2)));
		}

		private void timeExpired()
		{
			// The guard keeps the event from firing again on each later frame that still reads
			// zero.
			if (this.onTimeExpiredFired == false)
			{
				this.onTimeExpired.Invoke();
				this.textField.text = string.Empty;
				this.onTimeExpiredFired = true;
			}
		}
	}
}
