/*
 * Shows or hides configured child objects based on a card's type and whether it is a relic. Each
 * config's Element is active only when the card type is in its ShowFor list and the relic flag
 * matching the card is set.
 */
using System.Linq;
using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;
using System.Collections.Generic;
using solnerex.core.rendererManagement;
using phoenix.renderer.configData;
using solnerex.core.rendererManagement.configData;
using solnerex.core.ids;
using solnerex.core.collection;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.deckEditor;

namespace phoenix.cards.renderComponents
{
    public sealed class ShowForCardType : VersionedSubscriber<CardTypeData>
    {
        [System.Serializable]
        public class VisibilityConfig
        {
            public GameObject Element;
            public List<CardTypes> ShowFor;
            public bool ShowForRelics;
            public bool ShowForNonRelics;
        }

        public VisibilityConfig[] Configs;
        
        protected override void dirtyUpdate()
        {
            foreach (VisibilityConfig config in Configs)
            {
                var cardType = Model.CardType;

                // A card with no type hides every configured element.
                bool showForCardType = cardType != null && config.ShowFor.Contains(cardType.Value);
                // A relic here is a card that has both the Avatar and the Weapon subtypes.
                bool isRelic = Model.HasSubtype(Subtypes.Avatar) && Model.HasSubtype(Subtypes.Weapon);
                // A config with both relic flags off never shows its element. With both flags on,
                // only the card type decides.
                bool showRelic = (isRelic && config.ShowForRelics) || (!isRelic && config.ShowForNonRelics);
                config.Element.SetActive(showForCardType && showRelic);
            }
        }
    }
}
