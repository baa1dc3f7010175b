/*
 * A failable command that waits until the given rewards appear in the available rewards list. It
 * gives up after ten seconds of game time and reports an error through Status.
 */
using System;
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.products;
using phoenix.rewards;
using UnityEngine;

namespace phoenix.data.survival
{
	public class WaitForRewards : Command, IFailable
	{
		public readonly IHasRewards Rewards;
		const float Timeout = 10;

		private ErrorInfo _error = ErrorInfo.NONE;

		public WaitForRewards (IHasRewards rewards)
		{
			if (rewards == null)
			{
				Debug.LogError("Constructed WaitForRewards with null Rewards");
			}

			Rewards = rewards;
		}

		protected override IEnumerator execute ()
		{
			// With null rewards, or nothing that is normally presentable, the command ends at once
			// and Status stays NONE.
			if (Rewards != null && Rewards.HasNormalPresentableRewards())
			{
				// Time.time is scaled, so while the time scale is zero the timeout does not
				// advance.
				float startTime = Time.time;

				while (!AvailableRewards.Get(false).Contains(Rewards))
				{
					if (Time.time - startTime > Timeout)
					{
						_error = new ErrorInfo
						{
							Exception = new Exception("Waited for rewards but none arrived in time.")
						};
						yield break;
					}

					yield return null;
				}
			}
		}

		public ErrorInfo Status ()
		{
			return _error;
		}

		bool IFailable.Completed
		{
			get
			{
				return Completed;
			}
		}
	}
}
