/*
 * Copies the selected item of the given SubscriptionProvider into the PlayerDataSelection of the
 * named context object.
 */
using phoenix.command;
using UnityEngine;
using solnerex.core.data;

namespace phoenix.data.context.behaviours
{
    public class DoPlayerSelectionForContext : MonoBehaviour
    {
        [SerializeField]
        private string contextName;
        [SerializeField]
        private SubscriptionProvider subscriptionProvider;

        private void Start()
        {

        }

        public void DoPlayerSelection()
        {
            var pickedSelection = subscriptionProvider.Data.GetOne<SelectedData>();
            var playerDataSelection = ContextObjectUtil.GetContextObjectByComponent<PlayerDataSelection>(contextName);            
            // A null selection is stored as null, replacing any earlier choice in the context.
            playerDataSelection.SelectedData = pickedSelection.Selected;
        }
    }
}
