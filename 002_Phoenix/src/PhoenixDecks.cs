using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.localization;
using phoenix.attributes;

/// <summary>
/// Creates Phoenix DeckComponents and SerializableDecks.
/// </summary>
public class PhoenixDecks : IDeckFactory
{
    DeckComponent IDeckFactory.Create(SerializableDeck deck)
    {
        return Create(deck);
    }

    /// <summary>
    /// Creats a DeckComponent from a client SerializableDeck.
    /// </summary>
    /// <param name="deck">the client SerializableDeck to convert</param>
    /// <returns>a DeckComponent that represents the equivalent data as the given deck</returns>
    public static DeckComponent Create(SerializableDeck deck)
    {
        // A null deck throws InvalidOperationException rather than producing an empty deck.
        if (deck == null)
        {
            throw new System.InvalidOperationException("Cannot create DeckComponent from null SerializableDeck.");
        }
        SessionOptions options = Finder.FindOrThrow<SessionOptions>();
        DeckComponent dc = new DeckComponent(
            deck.DeckID,
            deck.Name,
            Pile.GetPiles(deck),
            deck.DeckLocked,
            deck.Attributes);
        ReadOnlyAttributes attributes = dc;
        DataComposition composition = new DataComposition();
        // The Phoenix data components are added next to the DeckComponent in one composition. Only
        // the DeckComponent is returned.
        composition.Add(dc);

        // Enhance the deck so that it can store the Phoenix data that we want it to be responsible for.
        composition.Add(new DeckNameData(attributes.GetAttribute<LocalizableText>(PhoenixAttributes.DeckName)));
        composition.Add(new DeckPermissionsData(attributes));
        composition.Add(new DeckValidationData(options));
        composition.Add(new DeckColorsData());
        composition.Add(new phoenix.data.deckEditor.DeckSelectData());
        composition.Add(new phoenix.data.deck.DeckImage(attributes.GetAttribute<string>(PhoenixAttributes.CardImage), dc));
        return dc;
    }

    /// <summary>
    /// Creates an empty DeckComponent for editor purposes.
    /// </summary>
    /// <returns>the empty DeckComponent</returns>
    public static DeckComponent GetEmpty()
    {
        // An editor placeholder: no DeckID, no lock state, and only an empty GeneralPile. The
        // other piles are absent, not empty.
        SerializableDeck deck = new SerializableDeck
        {
            Attributes = new MutableAttributes(),
            DeckID = null,
            DeckLocked = null,
            Name = string.Empty,
            Piles = new Dictionary<string, ArchetypeID[]>()
            {
                { "GeneralPile", new ArchetypeID[0] }
            }
        };
        return Create(deck);
    }

    /// <summary>
    /// Expands a count map into repeated IDs, e.g. {A: 2, B: 1} becomes [A, A, B]. Counts of zero
    /// or less add nothing. The order follows the dictionary's enumeration, and a null map throws.
    /// </summary>
    private static ArchetypeID[] countsAsIDArray(IDictionary<ArchetypeID, int> counts)
    {
        List<ArchetypeID> lstAuids = new List<ArchetypeID>();
        foreach (var entry in counts)
        {
            for (int i = 0; i < entry.Value; ++i)
            {
                lstAuids.Add(entry.Key);
            }
        }
        return lstAuids.ToArray();
    }

    /// <summary>
    /// Creates a new SerializableDeck with the given name and pile contents.
    /// </summary>
    /// <param name="sourceDeck">the deck whose DeckID and attributes should be used, or null to set only name and piles</param>
    /// <param name="name">the name of the new deck</param>
    /// <param name="generalPile">the General deck (aka Main)</param>
    /// <param name="sideboardPile">the deck's sideboard</param>
    /// <param name="avatarPile">the deck's Avatar pile</param>
    /// <param name="manaWizardActive">whether the mana wizard was open, or null to leave it unchanged</param>
    public static SerializableDeck GetSerializableDeck(DeckComponent sourceDeck, 
        string name, IDictionary<ArchetypeID, int> generalPile,
        IDictionary<ArchetypeID, int> sideboardPile,
        IDictionary<ArchetypeID, int> avatarPile,
        bool? manaWizardActive)
    {
        SerializableDeck deck = new SerializableDeck();
        deck.DeckID = sourceDeck == null ? null : sourceDeck.DeckID;
        deck.Name = name;
        deck.Piles = new Dictionary<string, ArchetypeID[]>();
        // All three piles are always written, even when their counts are empty.
        deck.Piles["GeneralPile"] = countsAsIDArray(generalPile);
        deck.Piles["SideboardPile"] = countsAsIDArray(sideboardPile);
        deck.Piles["AvatarPile"] = countsAsIDArray(avatarPile);
        if (sourceDeck == null)
        {
            deck.Attributes = new MutableAttributes();
        }
        else
        {
            // With a source deck, its DeckID and a copy of its attributes carry over into the new
            // deck.
            deck.Attributes = new MutableAttributes(sourceDeck);
        }
        // null leaves the mana wizard attribute as copied from the source deck, or unset on fresh
        // attributes.
        if (manaWizardActive != null)
        {
            deck.Attributes.GetAttribute<bool?>(PhoenixAttributes.WasDeckManaWizardOpen).Value = manaWizardActive.Value;
        }
        return deck;
    }
}
