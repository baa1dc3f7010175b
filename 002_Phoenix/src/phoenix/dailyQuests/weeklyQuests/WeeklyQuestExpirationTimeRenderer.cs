/*
 * Writes a countdown into the attached Text on every update call and every model change, using the
 * expiry DateTime and the availability, completion and progress components of the same model. An
 * available card shows the remaining time. An unavailable, incomplete card shows a check-back
 * message with its current progress. A complete, unavailable card leaves the text as it is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.data.composition;
using phoenix.data.basic;
using phoenix.campaign;

namespace phoenix.dailyQuests.weeklyQuests
{
	public class WeeklyQuestExpirationTimeRenderer : Subscriber<DateTimeData>
	{
		private const string SOON = "weekly.soon";
		private const string HOURS = "weekly.hours";
		private const string MINUTES = "weekly.minutes";
		private const string DAYS = "weekly.days";
		private const string REMAINING = "weekly.remaining";

		private Text textLabel = default(Text);

		private TimeSpan timeSpan = default(TimeSpan);

		private void Awake()
		{
			textLabel = GetComponent<Text>();
			if (textLabel != null)
			{
				textLabel.text = string.Empty;
			}
		}

		protected override void update()
		{
			base.update();
			updateTextLabel();
		}

		protected override void modelChanged()
		{
			base.modelChanged();
			updateTextLabel();
		}

		private void updateTextLabel()
		{
			if (model.GetOne<IsAvailableData>().IsAvailable)
			{
				// weekly nation is available - show the expiration time
				textLabel.text = timeDisplay();
			}
			else if (!model.GetOne<IsCompleteData>().IsComplete)
			{
				// weekly nation is not available - show check back time
				BasicProgress progress = model.GetOne<BasicProgress>();
				timeSpan = model.DateTime.ToLocalTime() - DateTime.Now;
				textLabel.text = L.LT("weeklyCard.checkBack.days", progress.Current, L.LT(getDays(timeSpan)), L.LT(getHours(timeSpan)), L.LT(getMinutes(timeSpan)));

				// Repeats on each update while the time is zero or past, until new data arrives.
				if (timeSpan.TotalSeconds <= 0.0)
				{
					// poll for the next availability time
					WeeklyCardProvider.Find().Request();
				}
			}
		}

		private string timeDisplay()
		{
			TimeSpan diff = model.DateTime.ToLocalTime() - DateTime.Now;
			// A past expiry shows an empty string instead of a negative countdown.
			return diff.TotalSeconds >= 0.0? string.Format(L.LT(REMAINING), L.LT(getDays(diff)), L.LT(getHours(diff)), L.LT(getMinutes(diff))) : string.Empty;
		}
		private string getDays(TimeSpan timeSpan)
		{
			string display = string.Empty;
			if (timeSpan.Days > 0)
			{
				display = timeSpan.Days + L.LT(DAYS) + ":";
			}

			return display;
		}

		private string getHours(TimeSpan timeSpan)
		{
			string display = string.Empty;
			if (timeSpan.Hours > 0 || timeSpan.Days > 0)
			{
				display = timeSpan.Hours + L.LT(HOURS) + ":";
			}

			return display;
		}

		private string getMinutes(TimeSpan timeSpan)
		{
			string display = string.Empty;
			// Each part appears only if it or a larger unit is nonzero; for example 2 hours 0
			// minutes gives "2" plus the hours label and ":" followed by "0" plus the minutes
			// label, while under one minute gives "< 1".
			if (timeSpan.Minutes > 0 || timeSpan.Days > 0 || timeSpan.Hours > 0)
			{
				display = timeSpan.Minutes + L.LT(MINUTES);
			}
			else
			{
				display = "< 1" + L.LT(MINUTES);
			}

			return display;
		}
	}
}
