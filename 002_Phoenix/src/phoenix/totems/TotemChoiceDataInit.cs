/*
 * On start, reads the free totem choices from the totem select context and resolves each ID to its
 * archetype. It sorts them by ProductSortOrder, counting a missing value as 0, and shows them in
 * the item list. The first totem becomes the initial SelectedData on this object's
 * SubscriptionProvider.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core.archetypes;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;
using phoenix.attributes;
using phoenix.command;
using phoenix.data.context;
using phoenix.totems.commands;
using UnityEngine;

namespace phoenix.totems
{
    [RequireComponent(typeof(SubscriptionProvider))]
    public class TotemChoiceDataInit : MonoBehaviour
    {
        public const string ContextName = SelectFreeTotem.ContextName;

        [SerializeField]
        private ItemList totemItemList;

        private void Start()
        {
            var totemContext = ContextObjectUtil.GetContextObjectByComponent<FreeTotemContext>(ContextName);
            var freeTotems = new List<ArchetypeComponent>();
            var archetypes = Archetypes.Find();
            foreach(var freeTotemArchId in totemContext.Choices)
            {
                freeTotems.Add(archetypes.All[freeTotemArchId]);
            }

            freeTotems = freeTotems.OrderBy(x => x.GetAttribute<int?>(PhoenixAttributes.ProductSortOrder).Value ?? 0).ToList();
            totemItemList.SetData(freeTotems);

            // Needs at least one choice; SelectFreeTotem transitions to the totem scene only when
            // its list is non-empty.
            SubscriptionProvider.Data = new DataComposition(new SelectedData(freeTotems[0]));
        }

        /// <summary>
        /// Looks the component up again on every access.
        /// </summary>
        public SubscriptionProvider SubscriptionProvider { get { return GetComponent<SubscriptionProvider>(); } }
    }
}
