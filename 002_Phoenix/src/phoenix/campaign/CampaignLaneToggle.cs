/*
 * Keeps a campaign lane toggle in step with the selected lane colour. The toggle is on only when
 * its colour has nodes and is the selected one, and it becomes non-interactable once every node of
 * its colour is completed.
 */
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Toggle))]
    public sealed class CampaignLaneToggle : VersionedSubscriber<CampaignNodesData>
    {
        [SerializeField]
        private Colors color = Colors.Colorless;

        /// <summary>
        /// The last selected colour seen. It starts as Colorless, so if Colorless is the first
        /// selected colour, no update runs until the selection changes.
        /// </summary>
        private Colors cachedColor = Colors.Colorless;


        protected override void dirtyUpdate()
        {
            // The toggle's state and interactability are recomputed only when the selected colour
            // differs from the cached one.
            if (cachedColor != model.SelectedNodesColor)
            {
                cachedColor = model.SelectedNodesColor;

                bool isColorInNodes = model.Nodes.ContainsKey(color);
                Toggle toggle = GetComponent<Toggle>();
                toggle.isOn = isColorInNodes && model.SelectedNodesColor == color;
                toggle.interactable = !(CampaignProvider.Find().AreAllNodesOfColorCompleted(color));
            }
        }
    }
}
