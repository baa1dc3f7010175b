using solnerex.core.data;
using phoenix.audio;
using phoenix.data.Cards;
using phoenix.enums;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This class handles the rendering of keyword & Game Term icons that
/// appear in the center of a card to convey what sort of text it will contain
/// </summary>
internal sealed class KeywordItemsRenderer : Subscriber
{
	[Serializable]
	public class KeywordRendererData
	{
		public string KeywordOrGameTerm;
		public GameObject	   Prefab;
	}

	// inspector items
	[SerializeField]
	private KeywordRendererData[] rendererData;

	// declarations
	private ulong cachedVersion;
	private List<string> previousKeywordGameTerms = new List<string>();
	private CardTextLookup		cardTextLookup;
	private CardStatusData		statuses;
	private Dictionary<string, KeywordRendererData> rendererDataMap;
	private string					   displayedKeywordGameTerm;

	private static readonly int doubleDamageHash = Animator.StringToHash("DoubleDamage");
	private static readonly int deadlyHash = Animator.StringToHash("Deadly");

	/// <summary>
	/// This is static and shared by every instance. It is rebuilt at the start of each
	/// setAttachments call and read only within that call.
	/// </summary>
	private static readonly List<string> globalKeywordGameTermCache = new List<string>();

	protected override void dataChanged()
	{
		base.dataChanged();

		data.GetOne(out cardTextLookup);
		data.GetOne(out statuses);
	}

	protected override void update()
	{
		// The sum of both versions is the change key. The icon is recomputed whenever it differs
		// from the last sum seen.
		ulong newVersion = cardTextLookup.Version + statuses.Version;
		if (cachedVersion == newVersion)
		{
			return;
		}
		cachedVersion = newVersion;

		setAttachments(cardTextLookup);
	}

	private void setAttachments(CardTextLookup card)
	{
		if (rendererDataMap == null)
		{
			createRendererDataMap();
		}

		setupGlobalKeywordGameTermCache(card);

		string firstMatch = null;
		// The cache is sorted, so the first mapped entry is the one with highest display priority.
		foreach (string gameTermOrKeyword in globalKeywordGameTermCache)
		{
			KeywordRendererData data;
			// Killer counts only while the card has the Killer status, and Revenge is skipped once
			// the card has the Revenged status.
			if (rendererDataMap.TryGetValue(gameTermOrKeyword.ToString(), out data) &&
				!((gameTermOrKeyword == Keywords.Killer.ToString()) && !statuses.CardStatuses.Contains( phoenix.enums.Statuses.Killer) ||
				(gameTermOrKeyword == Keywords.Revenge.ToString()) && statuses.CardStatuses.Contains(phoenix.enums.Statuses.Revenged)))
			{


				firstMatch = gameTermOrKeyword;
				break;
			}
		}


		GameObject newKeyword = null;
		// The icon is rebuilt only when the chosen term changes. Otherwise newKeyword stays null
		// and the existing child keeps its state.
		if (firstMatch != displayedKeywordGameTerm)
		{
			removeKeywords();

			/* null keyword/gameterm is valid */
			if (firstMatch != null)
			{
				KeywordRendererData data = rendererDataMap[firstMatch];
				newKeyword = (GameObject) Instantiate(data.Prefab);

				GameObjectUtil.ParentToAndZero(newKeyword, gameObject.transform);

				// Copy the prefabs offset
				newKeyword.transform.localPosition = data.Prefab.transform.localPosition;
				newKeyword.transform.localScale = data.Prefab.transform.localScale;
				newKeyword.transform.localRotation = data.Prefab.transform.localRotation;

				// The sound plays only for a term missing from the previous update's list.
				if (!previousKeywordGameTerms.Contains(firstMatch))
				{
					// This is a new displayed item so we want to fire off its effect
					triggerNewKeywordEffects(newKeyword);
				}
			}

			displayedKeywordGameTerm = firstMatch;
		}

		// Delayed update of previous keywords so the comparison works properly
		previousKeywordGameTerms.Clear();
		for (int i = 0; i < globalKeywordGameTermCache.Count; i++)
		{
			previousKeywordGameTerms.Add(globalKeywordGameTermCache[i]);
		}

		triggerAttackValueEffect(newKeyword, card.Keywords);
	}

	/// <summary>
	/// This prepares a static cache of all keywords and game terms in the
	/// game that are currently visible to the user, so that they
	/// can be displayed or lit up if they apply to the card being viewed
	/// </summary>
	/// <param name="card"></param>
	private void setupGlobalKeywordGameTermCache(CardTextLookup card)
	{
		globalKeywordGameTermCache.Clear();

		// Move the keywords we need to display for this card over first
		for (int i = 0; i < card.Keywords.Count; i++)
		{
			globalKeywordGameTermCache.Add(card.Keywords[i].ToString());
		}

		// Now move over the applicable game terms
		var hangerData = data.GetOne<HangerData>();
		// Game terms are added only when HangerData lists them by name.
		foreach (var val in Enum.GetValues(typeof(GameTerms)))
		{
			if (hangerData.KeywordsAndGameTerms.Contains(val.ToString()))
			{
				globalKeywordGameTermCache.Add(val.ToString());
			}
		}

		// Sort them so we show keywords, then game terms, but alphabetically sorted within those
		globalKeywordGameTermCache.Sort(KeywordAndGameTermSortOrder.Sort);
	}

	/// <summary>
	/// With no new icon, the animator on the first existing child is updated instead. Nothing
	/// happens when no icon is shown.
	/// </summary>
	private void triggerAttackValueEffect(GameObject effectObject, KeywordData keywordData)
	{
		if (effectObject == null && gameObject.transform.childCount == 0)
		{
			return;
		}

		if (effectObject == null)
		{
			effectObject = gameObject.transform.GetChild(0).gameObject;
		}

		Animator val = effectObject.GetComponent<Animator>();

		bool hasDoubleDamage = keywordData.HasKeyword(Keywords.DoubleDamage);
		bool hasDeadly       = keywordData.HasKeyword(Keywords.Deadly);

		val.SetBool(doubleDamageHash, hasDoubleDamage);
		val.SetBool(deadlyHash, hasDeadly);
	}

	private void triggerNewKeywordEffects(GameObject keywordIcon)
	{
		var audio = keywordIcon.GetComponent<PlayAudioOnEvent>();
		if (audio != null)
		{
			audio.PlayDefault();
		}
	}

	private void removeKeywords()
	{
		for (int i = gameObject.transform.childCount-1; i >=0; i--)
		{
			var child = gameObject.transform.GetChild(i);
			// Destroy is deferred to the end of the frame. Detaching first makes childCount drop
			// to zero at once, so later child lookups skip the old icon.
			child.parent = null;
			Destroy(child.gameObject);
		}
		// Force a re-evaluation
		displayedKeywordGameTerm = null;
	}

	private void createRendererDataMap()
	{
		rendererDataMap = new Dictionary<string, KeywordRendererData>();

		foreach (KeywordRendererData data in rendererData)
		{
			// A duplicate KeywordOrGameTerm overwrites the earlier entry, so the last one in the
			// inspector array wins.
			rendererDataMap[data.KeywordOrGameTerm] = data;
		}
	}

    /// <summary>
    /// The map is built lazily here too, so this works before the first update.
    /// </summary>
    public bool DisplayKeyword(Keywords keyword)
    {
        if (rendererDataMap == null)
        {
            createRendererDataMap();
        }

        return rendererDataMap.ContainsKey(keyword.ToString());
    }
}
