/*
 * Handles a click on a deck view tab by setting the shared model's archetype source to Deck or
 * Sideboard, based on the serialized tab value.
 */
using System;
using UnityEngine;
using deckeditor.data;

public class DeckViewTab : Subscriber<DeckAndSideboardCards>
{
	public enum Tab
	{
		Deck,
		Sideboard
	}

	public GameObject Button;

	[SerializeField]
	private Tab tab;

	public void Clicked()
	{
		switch (tab)
		{
			case Tab.Deck:
				model.ArchetypeSource = ArchetypeSourceData.Sources.Deck;
				break;
			case Tab.Sideboard:
				model.ArchetypeSource = ArchetypeSourceData.Sources.Sideboard;
				break;
			default:
				// Tab is serialized, so a value outside the two members can reach here; it stops
				// with an exception instead of leaving the source unchanged.
				throw new NotSupportedException("Unexpected tab: " + tab);
		}
	}
}
