/*
 * Shows a random localized tip in a Text component. When rotateDelay is positive, it changes the
 * tip every rotateDelay seconds while enabled. Tip keys come from the configured prefixes plus one
 * prefix chosen by the game mode in the RequestMatchContext object. Keys are drawn at random
 * without repeats until all have shown, then the pool refills.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.util;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI
{
	[RequireComponent(typeof(Text))]
	public class RandomTip : MonoBehaviour
	{
		[SerializeField]
		private string[] tipPrefixes;

		[SerializeField]
		private float rotateDelay;

		private List<string> allTips;

		private List<string> tips;

		private Text textComponent;

		private Coroutine rotateRoutine;

		private void Awake()
		{
			textComponent = GetComponent<Text>();
		}

		private void InitTips()
		{
			allTips = new List<string>();
			string[] array = tipPrefixes;
			foreach (string tipPrefix in array)
			{
				L.Localizer.GetKeysWithPrefix(tipPrefix, allTips);
			}
			// With no keys the text is cleared, but the mode prefix below can still add keys.
			if (allTips.Count <= 0)
			{
				Debug.LogWarningFormat("No tips found for prefixes {0}", solnerex.core.util.StringUtil.JoinString(tipPrefixes, ", "));
				textComponent.text = string.Empty;
			}
			DataComposition contextObject = ContextObjectUtil.GetContextObject("RequestMatchContext");
			if (contextObject != null)
			{
				GameMode gameMode = contextObject.TryGetOne<GameMode>();
				if (gameMode != null)
				{
					string modePrefix = null;
					// Event and Ranked share one prefix; other modes add none.
					switch (gameMode.Mode)
					{
					case GameModes.Campaign:
						modePrefix = "tips.campaign";
						break;
					case GameModes.Draft:
						modePrefix = "tips.draft";
						break;
					case GameModes.Forge:
						modePrefix = "tips.forge";
						break;
					case GameModes.Gauntlet:
						modePrefix = "tips.gauntlet";
						break;
					case GameModes.Event:
					case GameModes.Ranked:
						modePrefix = "tips.ranked";
						break;
					}
					if (!string.IsNullOrEmpty(modePrefix))
					{
						L.Localizer.GetKeysWithPrefix(modePrefix, allTips);
					}
				}
				else
				{
					Debug.LogWarningFormat("No GameMode found in RequestMatchContext");
				}
			}
			tips = new List<string>(allTips.Count);
			populateTips();
		}

		private void populateTips()
		{
			tips.Clear();
			tips.AddRange(allTips.OrderBy((string x) => Random.value));
		}

		private void OnEnable()
		{
			// Keys are gathered on the first enable only; later enables reuse the remaining pool.
			if (tips == null)
			{
				InitTips();
			}
			rotateRoutine = StartCoroutine(RotateTips());
		}

		private void OnDisable()
		{
			if (rotateRoutine != null)
			{
				StopCoroutine(rotateRoutine);
				rotateRoutine = null;
			}
		}

		/// <summary>
		/// Shows one tip at once. With rotateDelay zero or less it stops after that tip, and it
		/// also ends if allTips is empty.
		/// </summary>
		private IEnumerator RotateTips()
		{
			do
			{
				NextTip();
				if (rotateDelay > 0f)
				{
					yield return new WaitForSeconds(rotateDelay);
				}
			}
			while (rotateDelay > 0f && allTips.Count > 0);
		}

		public void NextTip()
		{
			// The shown key is removed and the pool refills only when empty. With keys A, B and C,
			// each shows once before any shows twice.
			if (tips.Count > 0)
			{
				int index = Random.Range(0, tips.Count);
				textComponent.text = L.LT(tips[index]);
				tips.RemoveAt(index);
				if (tips.Count == 0)
				{
					populateTips();
				}
			}
		}
	}
}
