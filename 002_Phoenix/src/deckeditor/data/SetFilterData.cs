/*
 * Filters cards by set number: with no set selected every card matches, otherwise only cards whose
 * set number is selected.
 */
using phoenix.data;
using phoenix.deckEditor;

namespace deckeditor.data
{
    public sealed class SetFilterData : EnumFilterData<int>
    {
        public SetFilterData()
            : base(System.Collections.Generic.EqualityComparer<int>.Default)
        {
        }

        public override bool Matches(PhoenixCardArchetype card)
        {
            return this.SelectedValues.Count == 0 || this.SelectedValues.Contains(card.CardTypeData.SetNumber);
        }
    }
}
