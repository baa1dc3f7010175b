/*
 * Sends each currency value to the required AnimatedNumericText. The first value is passed with
 * true and every later value with false.
 */
using phoenix.UI;
using UnityEngine;

namespace phoenix.commerce
{
	[RequireComponent(typeof(AnimatedNumericText))]
	internal class AnimatedCurrencyRenderer : CurrencyRenderer
	{
		private bool first = true;

		protected override int setText
		{
			set
			{
				var animator = GetComponent<AnimatedNumericText>();
				animator.SetValue(value, first);
				if (first)
				{
					first = false;
				}
			}
		}
	}
}
