/*
 * At Start, activates toggledObject when any daily quests exist, or, with disableInstead set, when
 * none exist.
 */
using System.Linq;
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using UnityEngine;

namespace phoenix.dailyQuests
{
	internal class EnableForQuests : MonoBehaviour
	{
		[SerializeField] private bool disableInstead;
		[SerializeField] private GameObject toggledObject;

		private void Start()
		{
			PhoenixDailyQuests quests = Finder.FindOrThrow<PhoenixDailyQuests>();
			// Comparing with disableInstead flips the result: quests present with false gives
			// true, and quests present with true gives false.
			bool questsShown = quests.All.Any() != disableInstead;
			toggledObject.SetActive(questsShown);
		}
	}
}
