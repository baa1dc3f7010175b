using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.localization;

/// The name a deck shows: its DeckName attribute, localized, else the name the player gave it.
public class DeckNameData : NameLookup
{
    readonly IAttribute<LocalizableText> deckName;

    public DeckNameData(IAttribute<LocalizableText> deckName)
    {
        this.deckName = deckName;
    }

    public override ulong Version
    {
        get { return base.Version + deckName.Version; }
    }

    protected override string name()
    {
        // A null localized name falls back to the DeckComponent in the same composition, which
        // must be present.
        if (deckName.Value != null)
        {
            return deckName.Value;
        }
        return GetOne<DeckComponent>().Name;
    }
}
