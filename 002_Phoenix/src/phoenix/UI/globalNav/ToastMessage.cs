/*
 * Shows a toast as a command. It instantiates a prefab under a parent and binds the given data to
 * it. It fades in if the prefab has a CanvasGroup, stays for displaySeconds, fades out and is
 * destroyed. If the command is interrupted, the instance is destroyed at once.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace phoenix.UI.globalNav
{
	public class ToastMessage : Command, IReceivesInterrupt
	{
		private readonly SubscriptionProvider prefab;

		private readonly DataComposition composition;

		private readonly Transform parent;

		private readonly float displaySeconds;

		private SubscriptionProvider provider;

		/// <summary>
		/// Wraps the message in a BasicName inside a new composition.
		/// </summary>
		public ToastMessage(SubscriptionProvider prefab, string message, Transform parent, float displaySeconds = 2f)
			: this(prefab, new DataComposition(new BasicName(message)), parent, displaySeconds)
		{
		}

		public ToastMessage(SubscriptionProvider prefab, DataComposition composition, Transform parent, float displaySeconds = 2f)
		{
			this.prefab = prefab;
			this.composition = composition;
			this.parent = parent;
			this.displaySeconds = displaySeconds;
		}

		protected override IEnumerator execute()
		{
			provider = Object.Instantiate(prefab);
			provider.transform.SetParent(parent, worldPositionStays: false);
			// Activated in case the prefab was stored inactive.
			if (!provider.gameObject.activeSelf)
			{
				provider.gameObject.SetActive(value: true);
			}
			provider.Data = composition;
			CanvasGroup canvasGroup = provider.GetComponent<CanvasGroup>();
			if (canvasGroup != null)
			{
				// Fade steps are passed up one at a time, so execute waits for the whole fade.
				foreach (object item in doFade(canvasGroup, 1f, 0.3f))
				{
					yield return item;
				}
			}
			yield return new WaitForSeconds(displaySeconds);
			if (canvasGroup != null)
			{
				foreach (object item2 in doFade(canvasGroup, 0f, 0.3f))
				{
					yield return item2;
				}
			}
			destroyInstance();
		}

		private IEnumerable doFade(CanvasGroup canvasGroup, float target, float duration)
		{
			float startTime = Time.time;
			// Lerps from the current alpha with a factor that grows with elapsed time. Once
			// elapsed time reaches duration, Mathf.Lerp clamps the factor to 1, alpha equals
			// target exactly and the loop ends. With 0.3 seconds, a fade lasts about that long at
			// most.
			while (!canvasGroup.alpha.Equals(target))
			{
				float currentTime = Time.time;
				float progress = (currentTime - startTime) / duration;
				canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, target, progress);
				yield return null;
			}
		}

		private void destroyInstance()
		{
			if (provider != null)
			{
				Object.Destroy(provider.gameObject);
			}
		}

		public void Interrupted()
		{
			destroyInstance();
		}
	}
}
