/*
 * Keeps one renderer per quest under this transform in step with the quest provider's list, plus a
 * single weekly card renderer. Start runs as a looping coroutine that reads the quests from an
 * IQuestProvider component, destroys renderers whose quest IDs are gone, builds renderers for new
 * IDs, updates the no-quest text, and then waits for the daily quests version to change. Update
 * rebuilds the weekly card's data whenever the weekly card provider's version differs from the
 * cached one. Both paths add children to the same transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.input;
using phoenix.achievements.data;
using phoenix.attributes;
using phoenix.campaign;
using phoenix.data;
using phoenix.data.basic;
using phoenix.dailyQuests.questProviders;
using phoenix.data.Cards;
using phoenix.data.context;
using phoenix.dailyQuests;
using phoenix.dailyQuests.weeklyQuests;
using phoenix.util;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.dailyQuests
{
	/// <summary>
	/// Instantiates a quest
	/// </summary>
	internal class QuestInstantiator : MonoBehaviour
	{
		[SerializeField]
		private SubscriptionProvider QuestRendererPrefab;

		[SerializeField]
		private SubscriptionProvider ThemeDeckQuestRendererPrefab;

		[SerializeField]
		private SubscriptionProvider WeeklyCardRendererPrefab;

		[SerializeField]
		private Text NoQuestText;

		[UnityEngine.SerializeField]
		private bool forceWeeklyQuestAvailableDisplay;

		/// <summary>
		/// Maps each quest's achievement ID to its renderer object; an ID already here is never
		/// instantiated again, so a renderer lives until its ID leaves the provider's list.
		/// </summary>
		private readonly Dictionary <AchievementID, GameObject> instances = new Dictionary<AchievementID, GameObject>();
		private SubscriptionProvider weeklyCardSupscriptionProvider;
		private WeeklyCardProvider weeklyCardProvider;
		/// <summary>
		/// Starts at zero, so Update rebuilds the weekly card on the first frame if the provider's
		/// version is already nonzero.
		/// </summary>
		private ulong cachedVersion;

		private IEnumerator Start()
		{
			PhoenixDailyQuests dailyQuests = PhoenixDailyQuests.Find();
			IQuestProvider provider = this.GetMonoInterface<IQuestProvider>();
			IDictionary<AchievementID, DataComposition> questList = provider.Get();

			weeklyCardProvider = WeeklyCardProvider.Find();
			weeklyQuest();

			while (true)
			{
				CommandUtil.Execute(dailyQuests.UpdateRerollTime());

				questList = provider.Get();
				// Removal runs before adding, so a rerolled quest's old renderer is destroyed in
				// the same pass that builds the renderer for its new ID.
				removeAnyRerolled(questList);

				// Add new quests
				foreach (KeyValuePair<AchievementID, DataComposition> pair in questList)
				{
					if (!instances.ContainsKey(pair.Key))
					{
						DeckRewardData deckRewardData = pair.Value.GetOne<DeckRewardData>();
						// A non-null theme deck name selects the theme deck prefab; any other
						// quest uses the plain quest prefab.
						SubscriptionProvider prefab = deckRewardData.HasThemeDeckReward ? ThemeDeckQuestRendererPrefab : QuestRendererPrefab;
						SubscriptionProvider instance = prefab.InstantiateWithDataComposition(transform, pair.Value);
						instances.Add(pair.Key, instance.gameObject);
					}
				}

				// Update visibility of the "No Quests" text depending on the number of active quests
				if (NoQuestText != null)
				{
					// Shown only when there are no quests and no weekly card; with zero quests but
					// a weekly card it stays hidden.
					NoQuestText.gameObject.SetActive(questList.Count == 0 && !WeeklyCardProvider.Find().HasWeeklyCard());
				}

				// Steps through the waiter so the loop resumes only after the daily quests version
				// changes.
				WaitForVersionChange wait = new WaitForVersionChange(dailyQuests);
				while (wait.MoveNext())
				{
					yield return wait.Current;
				}
			}
		}

		private void Update()
		{
			if (cachedVersion != weeklyCardProvider.Version)
			{
				cachedVersion = weeklyCardProvider.Version;
				weeklyQuest();
			}
		}

		/// <summary>
		/// IDs are gathered first and removed after the loop, because removing from instances while
		/// enumerating it would throw.
		/// </summary>
		private void removeAnyRerolled(IDictionary<AchievementID, DataComposition> questList)
		{
			List<AchievementID> markedForDeletion = new List<AchievementID>();

			// Delete out of date quests
			foreach (KeyValuePair<AchievementID, GameObject> pair in instances)
			{
				if (!questList.Keys.Contains(pair.Key))
				{
					markedForDeletion.Add(pair.Key);
					Destroy(pair.Value);
				}
			}

			// Removed deleted quests
			foreach (AchievementID achievementID in markedForDeletion)
			{
				instances.Remove(achievementID);
			}
		}

		/// <summary>
		/// Returns without touching the renderer when there is no prefab or no weekly card, or on
		/// the landing scene when progress is complete or the card has expired. Otherwise it
		/// creates the single weekly renderer the first time and replaces its Data afterwards.
		/// </summary>
		private void weeklyQuest()
		{
			// no weekly card found - dont do anything
			if (WeeklyCardRendererPrefab == null || !weeklyCardProvider.HasWeeklyCard())
			{
				return;
			}

			// Weekly card progress is completed and we are on the landing screen. Dont show anything.
			bool isLanding = PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Landing;
			WeeklyCardProgress weeklyCard = weeklyCardProvider.GetWeeklyCard();
			bool progressComplete = weeklyCard.Earned >= weeklyCard.MaxEarn;
			if (progressComplete && isLanding)
			{
				return;
			}

			// card is expired and we are on the landing screen. Dont show anything.
			bool queryCardExpired = UnixTimeUtil.DateTimeFromMilliseconds(weeklyCard.ExpiresAt).ToLocalTime() < DateTime.Now;
			// ExpiresAt is in Unix milliseconds and is converted to local time so it compares
			// correctly with DateTime.Now.
			if (queryCardExpired && isLanding)
			{
				return;
			}

			IList<DataComposition> spriteLookup = new List<DataComposition>();
			ImageData imageData = null;
			// The sprite list gets the card itself, or else each found card in its hanger list;
			// with no hanger list an image from the card image attribute is used. An unknown
			// archetype ID leaves both empty.
			if (weeklyCard.ArchetypeID != null)
			{
				Archetypes archetypes = Finder.FindOrThrow<Archetypes>();
				ArchetypeComponent card;
				if (archetypes.All.TryGetValue(weeklyCard.ArchetypeID, out card))
				{
					if (card.IsCard())
					{
						spriteLookup.Add(card.Composition);
					}
					else
					{
						IAttribute<ArchetypeID[]> hangerIDs = card.GetAttribute<ArchetypeID[]>(PhoenixAttributes.ArchetypesHanger);
						if (hangerIDs.Value != null)
						{
							foreach (ArchetypeID id in hangerIDs.Value)
							{
								ArchetypeComponent cardData;
								if (archetypes.All.TryGetValue(id, out cardData))
								{
									spriteLookup.Add(cardData.Composition);
								}
								else
								{
									Debug.LogErrorFormat("Archetypes does not contain weekly card {0}.", id);
								}
							}
						}
						else
						{
							IAttribute<string> imageName = card.GetAttribute<string>(PhoenixAttributes.CardImage);
							if (imageName.Value != null)
							{
								imageData = new ImageData(imageName);
							}
						}
					}
				}
			}


			// The serialized flag makes the card display as available even when it is not
			// earnable.
			bool canEarn = weeklyCard.Earnable || forceWeeklyQuestAvailableDisplay;
			
			DataComposition weeklyQuest = new DataComposition
			{
				new BasicName(weeklyCard.GetLocalizedName()),
				new BasicDataList(spriteLookup),
				new BasicDescription(getWeeklyCardDescription(weeklyCard)),
				new BasicProgress(weeklyCard.Earned, weeklyCard.MaxEarn),
				new DateTimeData(weeklyCard.ExpiresAt),
				new IsAvailableData(canEarn),
				new IsCompleteData(progressComplete)
			};

			if (imageData != null)
			{
				weeklyQuest.Add(imageData);
			}

			if (weeklyCardSupscriptionProvider == null)
			{
				weeklyCardSupscriptionProvider = WeeklyCardRendererPrefab.InstantiateWithDataComposition(transform, weeklyQuest);
			}
			else
			{
				weeklyCardSupscriptionProvider.Data = weeklyQuest;
			}
		}

		/// <summary>
		/// Gives the localized description only while the card is earnable and below its maximum;
		/// for example Earned 5 of MaxEarn 5 gives an empty string.
		/// </summary>
		private string getWeeklyCardDescription(WeeklyCardProgress weeklyCard)
		{
			string description = string.Empty;
			if (weeklyCard.Earnable && weeklyCard.Earned < weeklyCard.MaxEarn)
			{
				description = weeklyCard.GetLocalizedDescription();
			}

			return description;
		}
	}
}
