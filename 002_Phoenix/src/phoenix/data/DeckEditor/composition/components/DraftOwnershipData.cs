using deckeditor.data;
using phoenix.data;

namespace phoenix.data.DeckEditor.composition.components
{
    /// Ownership in a draft: every drafted card is the player's, whatever the collection holds.
    public class DraftOwnershipData : OwnershipData
    {
        public DraftOwnershipData() : base(false)
        {
        }

        /// <summary>
        /// Every archetype matches, whatever the collection holds.
        /// </summary>
        public override bool Matches(PhoenixCardArchetype card)
        {
            return true;
        }
    }
}
