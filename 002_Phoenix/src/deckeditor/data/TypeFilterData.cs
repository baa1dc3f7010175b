/*
 * Enum filter that matches cards by their visual card type against the selected values.
 */
using phoenix.data;
using phoenix.enums;

namespace deckeditor.data
{
    public sealed class TypeFilterData : EnumFilterData<VisualCardTypes>
    {
        public TypeFilterData()
            : base(VisualCardTypesComparer.Default)
        {
        }

        public override bool Matches(PhoenixCardArchetype card)
        {
            VisualCardTypes type;
            bool ret = true;

            // Cards without a rarity never match; with a rarity, an empty selection matches
            // everything, and otherwise the card's visual type must be selected.
            if (card.CardTypeData.Rarity.HasValue)
            {
                type = card.CardTypeData.GetVisualType();
                if (base.SelectedValues.Count > 0)
                {
                    ret = base.SelectedValues.Contains(type);
                }
            }
            else
            {
                ret = false;
                return ret;
            }

            return ret;
        }
    }
}
