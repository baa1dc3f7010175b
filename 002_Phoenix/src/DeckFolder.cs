/*
 * Exposes every deck text file under a directory as deck components and rebuilds them lazily when
 * the folder changes. A FileSystemWatcher marks the model dirty on any create, change, delete or
 * rename. The Decks getter compares the model Version with the version it last built from and, if
 * they differ, recreates all decks from disk. DeckFile supplies the file listing and the
 * one-ID-per-line parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.deck;

public class DeckFolder : VersionedModel
{
	private readonly string directory;
	private readonly FileSystemWatcher watcher;
	private Decks decks;
	/// <summary>
	/// Read-only view over fakeDecks, so callers see each rebuild through the same collection
	/// object.
	/// </summary>
	private readonly System.Collections.ObjectModel.ReadOnlyCollection<DeckComponent> _Decks;
	private readonly List<DeckComponent> fakeDecks = new List<DeckComponent>();
	private ulong cachedDecks;

	public DeckFolder(string directory, Decks decks)
	{
		watcher = new FileSystemWatcher(directory);
		watcher.Changed += handleFileChange;
		watcher.Created += handleFileChange;
		watcher.Deleted += handleFileChange;
		watcher.Renamed += handleFileChange;
		watcher.EnableRaisingEvents = true;
		this.directory = directory;
		this.decks = decks;
		this._Decks = new System.Collections.ObjectModel.ReadOnlyCollection<DeckComponent>(this.fakeDecks);
	}

	private void handleFileChange(object o, FileSystemEventArgs e)
	{
		markDirty();
	}

	public System.Collections.ObjectModel.ReadOnlyCollection<DeckComponent> Decks
	{
		get
		{
			updateDecks ();
			return this._Decks; 
		}
	}

	void updateDecks()
	{
		if (this.cachedDecks !=  Version)
		{
			this.cachedDecks = Version;
			this.fakeDecks.Clear();
		
			var deckList = DeckFile.GetDeckList(this.directory);
			foreach (var deckName in deckList)
			{
				// Each rebuild gives every deck a new DeckID, since buildFakeDeck draws a fresh
				// Guid.
				var deck = buildFakeDeck(deckName);
				this.fakeDecks.Add(this.decks.Create(deck));
			}
		}
	}

	private SerializableDeck buildFakeDeck(string deckName)
	{
		var path = Path.Combine(this.directory, deckName);
		// Turns a relative name back into a file path, e.g. sub/a becomes sub/a.txt under the
		// directory.
		path = Path.ChangeExtension(path, DeckFile.EXTENSION);
		// Load ArchetypeIDs for the deck file
		var archetypeList = DeckFile.Load(path);

		var deck = new SerializableDeck
		{
			DeckID = new DeckID(Guid.NewGuid()),
			Name = deckName,
			Attributes = new MutableAttributes()
		};
		// Add the archetypes to a pile in the deck
		deck.Piles["GeneralPile"] = archetypeList;
		
		return deck;
	}
}

public static class DeckFile
{
	public const string EXTENSION = ".txt";

	public static ArchetypeID[] Load (string filepath)
	{
		var lines = File.ReadAllLines(filepath);
        var ids = new ArchetypeID[lines.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            try{
                // Each line is trimmed and must parse as one ArchetypeID; any failure is rethrown
                // naming the 1-based line and the file.
                ids[i] = new ArchetypeID(lines[i].Trim());
            } catch{
                throw new Exception(string.Format("Could not parse line{0} from {1}", i + 1, filepath));
            }
        }
        return ids;
	}

	public static string[] GetDeckList (string folderpath)
	{
		// Returns names relative to the folder with no extension, searching subfolders too, e.g.
		// decks/sub/a.txt under decks gives sub/a; a missing folder yields an empty array.
		var results = Directory.Exists (folderpath) ? Directory.GetFiles(folderpath, "*" + EXTENSION, SearchOption.AllDirectories).Select(f => Path.ChangeExtension(f.Substring(folderpath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), null)).ToArray() : new string[0];
		return results;
	}
}
