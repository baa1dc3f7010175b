using solnerex.core.collection;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;

namespace deckeditor.data
{
    /// <summary>
    /// Contains information about whether owned/unowned cards should be displayed.
    /// </summary>
    public class OwnershipData : DeckEditFilterData
    {
        /// <summary>
        /// Default constructor, that enables unowned cards.
        /// </summary>
        public OwnershipData() : this(true) { }

        /// <summary>
        /// Create feature data object.
        /// </summary>
        /// <param name="canShowUnowned"> Allow unowned cards to be shown by UI</param>
        public OwnershipData(bool canShowUnowned)
        {
            CanShowUnowned = canShowUnowned;
            // FindOrThrow means a Collection must already be registered when this filter is
            // constructed.
            collection = solnerex.core.Finder.FindOrThrow<Collection>();
        }

        /// <summary>
        /// Can unowned cards be shown.
        /// </summary>
        public readonly bool CanShowUnowned;

        private readonly Collection collection;    
        
        private bool doShowOwned = true;

        /// <summary>
        /// Should owned cards be displayed.
        /// </summary>
        public bool DoShowOwned
        {
            get { return doShowOwned; }
            set
            {
                doShowOwned = value;
                // Every assignment marks the filter dirty, even when the value does not change.
                markDirty();
            }
        }

        private bool doShowUnowned = false;

        /// <summary>
        /// Should unowned cards be displayed.
        /// </summary>
        public bool DoShowUnowned
        {
            get { return doShowUnowned; }
            set
            {
                doShowUnowned = value;
                markDirty();
            }
        }

        /// <summary>
        /// Whether or not filtering is active.
        /// </summary>
        public override bool FilteringActive
        {
            // False only in the default state (owned shown, unowned hidden); any other combination
            // counts as filtering.
            get { return !DoShowOwned || DoShowUnowned; }
        }

        /// <summary>
        /// Whether or not this card matches the data contained within this container.
        /// </summary>
        /// <param name="card"> The card to test against.</param>
        /// <returns></returns>
        public override bool Matches(PhoenixCardArchetype card)
        {
            var d = card.CardTypeData;

            var count = 0;
            CardCount cardCount;
            // Cards missing from the collection count as zero owned.
            if (collection.CardCounts.TryGetValue(card.ArchetypeID, out cardCount))
                count = cardCount.Total;

            // Power cards that are not advanced mana are always treated as owned, whatever their
            // count.
            var unique = d.CardType == CardTypes.Power && !d.IsAdvancedMana;

            var isOwned = unique || count > 0;

            bool show = false;
            // Both flags on shows every card; only unowned shows unowned cards; only owned shows
            // owned cards; both off shows nothing.
            if (DoShowUnowned)
                show = DoShowOwned || !isOwned;
            else
                if (DoShowOwned)
                    show = isOwned;

            return show;
        }

        /// <summary>
        /// Sets default filter states.
        /// </summary>
        public override void Reset()
        {
            // Each setter marks the filter dirty, so a reset marks it dirty twice.
            DoShowOwned = true;
            DoShowUnowned = false;
        }
    }    
}
