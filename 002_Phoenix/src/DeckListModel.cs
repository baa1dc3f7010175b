using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.deck;
using phoenix.attributes;
using phoenix.data.deck;
using System.Linq;

using Debug = UnityEngine.Debug;
using match = phoenix.match;
using phoenix;
using solnerex.core.data.composition;


/// <summary>
/// a deck list model contains the collection of decks that may be shown in a deck list
/// basically this maps from a deck collection to a control
/// </summary>
public class DeckListModel : MonoBehaviour, IVersionedModel
{
	private readonly VersionedList<DeckComponent> localDecks = new VersionedList<DeckComponent>();
	private Decks remoteDecks;
	private DeckFolder deckFolder;
	private phoenix.data.deck.DeckLastEditedTimes editTimes;
	private readonly List<DeckComponent> currentDecks = new List<DeckComponent>();
	private ReadOnlyCollection<DeckComponent> readOnlyCurrentDecks;
	private ulong cachedVersion = 0;

	public DeckComponent CurrentDeck;

	/// <summary>
	/// Rebuilt only when the sum of the local and remote versions changes, then sorted with the
	/// most recently used deck first.
	/// </summary>
	public ReadOnlyCollection<DeckComponent> AllDecks
	{
		get 
		{
			ulong currentVersion = this.localDecks.Version + this.remoteDecks.Version;
			if (this.cachedVersion != currentVersion)
			{
				cachedVersion = currentVersion;
				// Migrating from old deck format, these need to be unhidden.
				this.currentDecks.Clear();
				this.currentDecks.AddRange(this.localDecks.Where(x => match.Utils.GetAttribute<bool?>( x, PhoenixAttributes.Hidden ) != null ).ToList());

				//This gets singletons not in localDecks but in remoteDecks
				foreach (DeckComponent deck in this.remoteDecks.All.Values)
				{
					//Check to see if the deck is hidden, and if it is, don't try to add it
					ReadOnlyAttribute<bool?> hiddenAttribute = match.Utils.GetAttribute<bool?>( deck, PhoenixAttributes.Hidden );
					// Only an explicit true hides a deck; null or false still lists it.
					if (hiddenAttribute.Value == true)
					{
						continue;
					}
					this.currentDecks.Add(deck);
				}

				// Compares b against a, so the order is descending: a later LastTimeUsed comes
				// first.
				this.currentDecks.Sort((a,b)=> this.editTimes.LastTimeUsed(b.DeckID).CompareTo(this.editTimes.LastTimeUsed(a.DeckID)));
			}

			// The wrapper views currentDecks, so one instance is enough; later rebuilds show
			// through it.
			if(this.readOnlyCurrentDecks == null)
				this.readOnlyCurrentDecks = new ReadOnlyCollection<DeckComponent>(this.currentDecks);

			return this.readOnlyCurrentDecks;
		}
	}

	private void Awake()
	{
		Finder.FindOrThrow<Decks> (out this.remoteDecks);
		Finder.FindOrThrow<phoenix.data.deck.DeckLastEditedTimes>( out this.editTimes );

	}

	private void Start()
	{
		// Without a Decks folder in app data, no DeckFolder is created and localDecks stays empty.
		if (this.deckFolder == null)
		{
			string decksDir = Paths.AppDataPath("Decks");
			if (System.IO.Directory.Exists(decksDir))
			{
				this.deckFolder = new DeckFolder(decksDir, this.remoteDecks );

			}
		}

		if (this.deckFolder != null)
		{
			// Copied once at Start; decks the folder produces after later file changes are not
			// added here.
			foreach(var deck in this.deckFolder.Decks)
			{
				this.localDecks.Add(deck);
			}
		}
	}

	public ulong Version
	{
		get { return this.localDecks.Version + this.remoteDecks.Version; }
	}
}
