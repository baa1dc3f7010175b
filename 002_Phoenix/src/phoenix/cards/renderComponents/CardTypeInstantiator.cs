/*
 * Adds child prefabs to a card according to its type. On each change, every config whose Types
 * list contains the card's type has its prefab instantiated under this transform.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using phoenix.enums;
using phoenix.data.Cards;
using phoenix.cards.renderComponents;

namespace phoenix.cards.renderComponents
{
    public sealed class CardTypeInstantiator : VersionedSubscriber<CardTypeData>
    {
        public InstantiatorConfig[] Configs;

        protected override void dirtyUpdate()
        {
            // A card with no type gets no prefabs.
            if(Model.CardType == null)
                return;
            
            CardTypes type = Model.CardType.Value;

            foreach (InstantiatorConfig config in Configs.Where(c => c.Types.Contains(type)))
            {
                GameObjectUtil.Instantiate(config.Prefab, transform);
            }
        }
    }

    [System.Serializable]
    public class InstantiatorConfig
    {
        public GameObject Prefab;
        public List<CardTypes> Types;
    }
}
