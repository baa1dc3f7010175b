/*
 * Makes the required Button clickable only while the node's status is Available, checked again
 * whenever the node data's version changes.
 */
using phoenix.attributes;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Button))]
    public sealed class EnableOnAvailable : VersionedSubscriber<NodeData>
    {
        private Button button;

        private void Awake()
        {
            button = GetComponent<Button>();
        }

		protected override void dirtyUpdate()
        {
            button.interactable = Model.Status == enums.OpponentStatus.Available;
        }
    }
}
