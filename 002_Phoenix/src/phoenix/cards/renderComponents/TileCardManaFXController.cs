/*
 * Shows the mana effect for every card type except Power, and hides it for Power cards.
 */
using UnityEngine;
using solnerex.core;

namespace phoenix.cards.renderComponents
{
    public sealed class TileCardManaFXController : VersionedSubscriber<phoenix.data.Cards.CardTypeData>
    {
        public GameObject ManaFX;

        protected override void dirtyUpdate()
        {
            ManaFX.SetActive(this.model.CardType != phoenix.enums.CardTypes.Power);
        }
    }
}
