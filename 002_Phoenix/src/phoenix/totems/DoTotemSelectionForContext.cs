/*
 * UI hooks that write a totem's archetype ID into the SelectedTotem of the named context object.
 * SetSelection reads the ID from the provider's SelectedData and expects the context to exist
 * already. SetSelectionPreview reads the provider's own ArchetypeComponent and creates the context
 * with a SelectedTotem when it is missing.
 */
using solnerex.core.archetypes;
using solnerex.core.data;
using phoenix.command;
using phoenix.data.context;
using phoenix.totems.commands;
using UnityEngine;

namespace phoenix.totems
{
    public class DoTotemSelectionForContext : MonoBehaviour
    {
        [SerializeField] private SubscriptionProvider subscriptionProvider;

        /// <summary>
        /// Defaults to the context name that SelectFreeTotem creates.
        /// </summary>
        [SerializeField] private string contextName = SelectFreeTotem.ContextName;

        private void Start()
        {
            
        }

        public void SetSelection()
        {
            SelectedData doodadData = subscriptionProvider.Data.GetOne<SelectedData>();
            SelectedTotem context = ContextObjectUtil.GetContextObjectByComponent<SelectedTotem>(contextName);
            context.Totem = doodadData.Selected
                .GetOne<ArchetypeComponent>()
                .ArchetypeID;
        }

        public void SetSelectionPreview()
        {
            var context = ContextObjectUtil.GetContextObjectByComponent<SelectedTotem>(contextName);

            if(context == null)
            {
                context = ContextObjectUtil.CreateContextObject(contextName).Add(new SelectedTotem());
            }

            context.Totem = subscriptionProvider.Data
                .GetOne<ArchetypeComponent>()
                .ArchetypeID;
        }
    }
}
