/*
 * Holds the deck's editable name and substitutes the localized unnamed-deck text for any null or
 * empty value.
 */
using solnerex.core;
using solnerex.core.deck;
using solnerex.core.data.composition;
using solnerex.core.localization;

namespace phoenix.deckeditor.data
{
    public class DeckName : VersionedDataComponent
    {
        /// <summary>
        /// This is a localization key, not display text; it goes through L.LT wherever it is
        /// compared or shown.
        /// </summary>
        public const string UNNAMED = "deckbuilder.unnameddeck.name";

        public readonly bool AllowEdit;

        private string _name;

        public DeckName(bool allowEdit)
        {
            this.AllowEdit = allowEdit;
        }

        public void LoadWith(DeckComponent deck)
        {
            // Starting from the unnamed text means a deck with missing or empty name data ends up
            // unnamed.
            this.Name = L.LT(UNNAMED);
            DeckNameData nameData;
            if (deck.TryGetOne(out nameData) && !string.IsNullOrEmpty(nameData.Name))
            {
                this.Name = nameData.Name;
            }
        }

        public bool IsUnnamed()
        {
            // A deck named exactly like the localized unnamed text also counts as unnamed.
            return string.IsNullOrEmpty(this.Name) || this.Name == L.LT(UNNAMED);
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                var name = string.IsNullOrEmpty(value) ? L.LT(UNNAMED) : value;
                // The component is marked dirty only when the stored name actually changes.
                if (this._name != name)
                {
                    this._name = name;
                    this.markDirty();
                }
            }
        }

        public override string ToString()
        {
            return base.ToString() + ": " + this.Name;
        }
    }
}
