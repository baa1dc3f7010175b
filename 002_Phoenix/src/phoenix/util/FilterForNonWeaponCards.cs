/*
 * An entity filter that lazily yields, in input order, only the card entities whose CardTypeData
 * lacks the Weapon subtype. Entities that are not cards are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.match;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;

namespace phoenix.util
{
    sealed class FilterForNonWeaponCards : MonoBehaviour, IEntityFilter, IVersionedModel
    {
        public IEnumerable<EntityComponent> Filter(IList<EntityComponent> entities)
        {
            for (int i = 0; i < entities.Count; ++i)
            {
                var curr = entities[i];
                if (curr.IsCard() && !curr.GetOne<CardTypeData>().HasSubtype(Subtypes.Weapon))
                {
                    yield return curr;
                }
            }
        }

        /// <summary>
        /// The filter keeps no changing state, so its Version is constant.
        /// </summary>
        public ulong Version
        {
            get { return 1; }
        }
    }
}
