/*
 * Builds a tip glossary from the TipProvider's collection. It keeps only tips whose category is in
 * the configured list and sorts them by category, then by localised title. It instantiates one
 * body entry per tip under the scroll content, alternating left and right prefabs. The paginated
 * base then builds selection entries through createInstance, using indices into the same sorted
 * list. JumpToEntry relies on the body children being in the same order as tipData, and the title
 * and body text components share GetGlossaryText for localisation.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.tips.behaviours;
using solnerex.core.tips.data;
using phoenix.store;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tips
{
	internal class TipGlossaryProvider : InstantiatePaginatedItemDisplay
	{
		[SerializeField] private List<string>	        categories = new List<string>();
		[SerializeField] private Transform		        selectionArrayTransform;
		[SerializeField] private ScrollRect		        bodyScrollRect;
		[SerializeField] private GameObject		        bodyEntryPrefabLeft;
		[SerializeField] private GameObject		        bodyEntryPrefabRight;
		[SerializeField] private float			        jumpToEntryTopPadding;

		private const string			bodyEntryAnimatorParam              = "Active";
		private const string	        glossaryLocPrefix                   = "glossary.";

		/// <summary>
		/// Not reset at the start of setupItemList, so a later call continues the left/right
		/// alternation from where the last one stopped.
		/// </summary>
		private bool isLeftBodyPrefab = true;

		private TipProvider			tipProvider;
		private List<TipData>		tipData                             = new List<TipData>();

		protected override int setupItemList()
		{
			tipProvider = Finder.FindOrThrow<TipProvider>();

			tipData = new List<TipData>(tipProvider.tipDataCollection);
			tipData.RemoveAll(tip => !categories.Contains(tip.Category));
			// Sorting uses the localised title text, so the order within a category follows the
			// displayed titles, not the raw keys.
			tipData = tipData.OrderBy(tip => tip.Category).ThenBy(tip => GetGlossaryText(tip.Title)).ToList();

			for(int itemDataIndex = 0; itemDataIndex < tipData.Count; ++itemDataIndex)
			{
				GameObject bodyEntry		= Instantiate(isLeftBodyPrefab ? bodyEntryPrefabLeft : bodyEntryPrefabRight);
				bodyEntry.GetComponent<SubscriptionProvider>().Data = new DataComposition(tipData[itemDataIndex].Clone());
				bodyEntry.transform.SetParent(bodyScrollRect.content.transform, false);

				isLeftBodyPrefab = !isLeftBodyPrefab;
			}

			return tipData.Count;
		}

		protected override GameObject createInstance(int productIndex)
		{
			GameObject instance = Instantiate(itemPrefab);
			instance.GetComponent<SubscriptionProvider>().Data = new DataComposition(tipData[productIndex].Clone());
			instance.transform.SetParent(selectionArrayTransform, false);
			return instance;
		}

		public void JumpToEntry(TipData selectedData)
		{
			// The list index is used directly as the child index of the scroll content, which
			// holds only while those children match tipData one to one.
			int selectedBodyDataIndex = tipData.FindIndex(tip => tip.ID == selectedData.ID);
			Transform selectedBodyTransform = bodyScrollRect.content.GetChild(selectedBodyDataIndex);
			RectTransform selectedBodyRectTransform = selectedBodyTransform.GetComponent<RectTransform>();
			// Despite its name, this holds half of the entry's height.
			float heightOfSelectedBody = selectedBodyRectTransform.rect.height / 2;

			// If the viewport is at least as tall as content height plus the entry's local y plus
			// half its height, the scrollbar is simply set to 0 instead of moving the content.
			if(bodyScrollRect.viewport.rect.height >= (bodyScrollRect.content.rect.height + bodyScrollRect.content.transform.InverseTransformPoint(selectedBodyTransform.position).y + heightOfSelectedBody))
			{
				bodyScrollRect.verticalScrollbar.value =  0f;
			}
			else
			{
				// Otherwise the content's y becomes the content's position minus the entry's
				// position, both in the scroll rect's local space, less half the entry height and
				// the top padding; x is kept.
				bodyScrollRect.content.anchoredPosition = new Vector2(bodyScrollRect.content.anchoredPosition.x, bodyScrollRect.transform.InverseTransformPoint(bodyScrollRect.content.transform.position).y - (bodyScrollRect.transform.InverseTransformPoint(selectedBodyTransform.position).y + heightOfSelectedBody + jumpToEntryTopPadding));
			}

			var bodyAnimator = selectedBodyTransform.GetComponent<Animator>();

			// Entries without an Animator are skipped, and the Active bool is only set when it is
			// not already true.
			if(bodyAnimator != null && !bodyAnimator.GetBool(bodyEntryAnimatorParam))
			{
				bodyAnimator.SetBool(bodyEntryAnimatorParam, true);
			}
		}

		/// <summary>
		/// The prefixed key is tried first. For locKey "a", if L.LT("glossary.a") comes back as
		/// "glossary.a" itself, the result is L.LT("a"); otherwise it is the prefixed translation.
		/// </summary>
		public string GetGlossaryText(string locKey)
		{
			return L.LT(glossaryLocPrefix + locKey) ==
				   glossaryLocPrefix + locKey ? L.LT(locKey) : L.LT(glossaryLocPrefix + locKey);
		}
	}
}
