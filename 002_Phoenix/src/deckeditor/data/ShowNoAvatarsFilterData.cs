/*
 * A deck editor filter whose FilteringActive is always true. It keeps only cards whose card type
 * DeckbuilderUtil.IsCardType accepts, and Reset has no state to clear.
 */
using solnerex.core.data.composition;


namespace deckeditor.data
{
    public class ShowNoAvatarsFilterData : DeckEditFilterData
    {
        public override bool FilteringActive { get { return true; } }

        public override bool Matches(phoenix.data.PhoenixCardArchetype card)
        {
            var cardData = card.CardTypeData;
            return DeckbuilderUtil.IsCardType(cardData.CardType);
        }

        public override void Reset()
        {
        }
    }
}
