using solnerex.core.archetypes;
using solnerex.core.data.composition;
using phoenix.data;

namespace phoenix.deckEditor
{
    /// One card of a source shown as a stack: its regular and premium archetypes and how many of each the source counts.
    /// A stack of no source (a card dragged out of a draft pack) is a single card.
    public sealed class ArchetypeStack : DataComponent, IVersionedModel
    {
        private readonly IArchetypeStacks stacks;
        private bool displayOnly;
        private bool displayOwnedStatus = true;
        private bool zoomStack = true;
        private ulong changes;

        public ArchetypeStack(PhoenixCardArchetype archetype, IArchetypeStacks stacks = null, PhoenixCardArchetype premiumArchetype = null)
        {
            CommonArchetype = archetype;
            PremiumArchetype = premiumArchetype;
            this.stacks = stacks;
        }

        public PhoenixCardArchetype Archetype { get { return CommonArchetype; } }

        public PhoenixCardArchetype CommonArchetype { get; private set; }

        /// The premium version counted with this stack when the source combines them, else null.
        public PhoenixCardArchetype PremiumArchetype { get; private set; }

        /// The stacks (the collection, the deck...) it is one of; null for a single card.
        public IArchetypeStacks StacksSource { get { return stacks; } }

        /// <summary>
        /// Counts are read live from the source, so they change without this object changing; a
        /// card missing from the counts counts as 0.
        /// </summary>
        public int CommonCount { get { return stacks == null ? 1 : countOf(stacks.Counts, CommonArchetype); } }

        public int PremiumCount { get { return stacks == null ? 0 : countOf(stacks.Counts, PremiumArchetype); } }

        public int Count { get { return CommonCount + PremiumCount; } }

        /// Whether the stack holds that archetype, as its common or its premium card.
        public bool HasArchetype(ArchetypeID id)
        {
            return CommonArchetype.ArchetypeID.IdEquals(id) || (PremiumArchetype != null && PremiumArchetype.ArchetypeID.IdEquals(id));
        }

        /// The card a + takes from the remaining counts of the source: the common while any is left, else the premium.
        public ArchetypeID GetIDToAdd(ReadOnlyDictionary<ArchetypeID, int> remaining)
        {
            // Example: remaining {common 0, premium 2} gives the premium; {common 0, premium 0} or
            // {common 1, premium 2} gives the common.
            if (PremiumArchetype != null && countOf(remaining, CommonArchetype) == 0 && countOf(remaining, PremiumArchetype) > 0)
            {
                return PremiumArchetype.ArchetypeID;
            }
            return CommonArchetype.ArchetypeID;
        }

        /// The card a - takes off this stack: the common while the stack holds one, else the premium.
        public ArchetypeID GetIDToSubtract()
        {
            // With no premium archetype this is always the common.
            return PremiumArchetype != null && CommonCount == 0 && PremiumCount > 0 ? PremiumArchetype.ArchetypeID : CommonArchetype.ArchetypeID;
        }

        /// How gray the stack is drawn where unowned cards are grayed: fully when its source holds none of it.
        public float GetGrayscale()
        {
            // A stack with no source counts 1, so a single card is never grayed.
            return Count == 0 ? 1f : 0f;
        }

        /// How many of this stack's cards the given counts of a source hold.
        public int TotalRemainingCountInSource(ReadOnlyDictionary<ArchetypeID, int> counts)
        {
            return countOf(counts, CommonArchetype) + countOf(counts, PremiumArchetype);
        }

        /// Shown only: not dragged nor bought.
        public bool DisplayOnly { get { return displayOnly; } set { set(ref displayOnly, value); } }

        public bool DisplayOwnedStatus { get { return displayOwnedStatus; } set { set(ref displayOwnedStatus, value); } }

        public bool ZoomStack { get { return zoomStack; } set { set(ref zoomStack, value); } }

        public ulong Version
        {
            // Sum of this stack's flag changes, the source's counts version and the archetype's
            // version, so views comparing it see a new value when any part moves.
            get { return changes + (stacks == null ? 0 : stacks.CountsVersion) + CommonArchetype.Version; }
        }

        private void set(ref bool field, bool value)
        {
            // Setting a flag to its current value leaves the version unchanged.
            if (field == value) return;
            field = value;
            changes++;
        }

        private static int countOf(ReadOnlyDictionary<ArchetypeID, int> counts, PhoenixCardArchetype archetype)
        {
            int count;
            // A null archetype (no premium) or an ID absent from the counts gives 0.
            return archetype != null && counts.TryGetValue(archetype.ArchetypeID, out count) ? count : 0;
        }
    }
}
