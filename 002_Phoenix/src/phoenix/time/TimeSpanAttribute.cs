/*
 * Empty marker attribute, placed on millisecond int fields such as the countdown thresholds.
 */
using UnityEngine;

namespace phoenix.time
{
	public class TimeSpanAttribute : PropertyAttribute
	{
	}
}
