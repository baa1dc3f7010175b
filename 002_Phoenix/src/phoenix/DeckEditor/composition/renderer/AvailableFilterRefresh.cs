/*
 * Keeps the available card list positioned near the same cards when its filtered contents change.
 * The first dirty update only snapshots the list. Each later one reads the area's start index from
 * before the filter, picks a new start, refreshes the area and snapshots again, so preFilterCards
 * always holds the previous list.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;
using solnerex.core.commands;
using deckeditor.data;
using System.Collections.Generic;
using phoenix.deckEditor;
using System;
using phoenix.DeckEditor.composition.components;

namespace phoenix.DeckEditor.composition.renderer
{
	public sealed class AvailableFilterRefresh : VersionedSubscriber<CollectionCards>
	{

		private bool initialized;
		private AvailableCardArea available;
		public int preFilterIndex;
		private readonly List<ArchetypeStack> preFilterCards = new List<ArchetypeStack>();

		protected override void start()
		{
			base.start();
			available = FindObjectOfType<AvailableCardArea>();
		}

		protected override void dirtyUpdate()
		{
			if (!initialized)
			{
				preFilterCards.AddRange(Model.Items);
				initialized = true;
			}
			else
			{
				preFilterIndex = available.startingIndexBeforeFilter;
				int indexToRefreshTo = getIndexToRefreshTo();
				available.RefreshList(indexToRefreshTo);
				preFilterCards.Clear();
				preFilterCards.AddRange(Model.Items);
			}
		}

		/// <summary>
		/// Scans the old visible window backward for the last card still present and keeps it at
		/// the same offset from the new start. Example: start 10, IndexChangeAmount 5, old card 13
		/// survives at new index 7, offset 3, so 4 is returned. Short lists, or windows with no
		/// survivor, return 0.
		/// </summary>
		private int getIndexToRefreshTo()
		{
			int returnIndex = 0;
			int offsetFromEndOfList = 0;
			ArchetypeStack matchingArchetypeStackToTrackTo = null;
			var updatedCardList = available.Model.Items;
			if (updatedCardList.Count > available.IndexChangeAmount)
			{
				int endOfListIndex = Mathf.Min(preFilterIndex + available.IndexChangeAmount, preFilterCards.Count) - 1;
				for (int i = endOfListIndex; i >= Mathf.Max(preFilterIndex, 0); i--)
				{
					var stack = preFilterCards[i];
					if (updatedCardList.Contains(stack))
					{
						matchingArchetypeStackToTrackTo = stack;
						offsetFromEndOfList = i - Mathf.Max(preFilterIndex, 0);
						break;
					}
				}

				if (matchingArchetypeStackToTrackTo != null)
				{
					int indexInFilteredList = updatedCardList.IndexOf(matchingArchetypeStackToTrackTo);
					returnIndex = Mathf.Max(indexInFilteredList - offsetFromEndOfList, 0);
				}
			}
			return returnIndex;
		}
	}
}
