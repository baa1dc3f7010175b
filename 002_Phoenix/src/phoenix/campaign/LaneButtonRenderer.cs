/*
 * Lane toggle. On each data change, it is switched on when the selected node's lane name equals
 * Lane. It shows the Completed image once the map reports the lane as complete.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.data;

namespace phoenix.campaign
{
    [RequireComponent(typeof(Toggle))]
    public sealed class LaneButtonRenderer : Subscriber
    {
        public Image Completed;
        Toggle toggle;
        SelectedData selected;
        MapData mapData;
        ulong cachedVersion;
        public string Lane = string.Empty;

        /// <summary>
        /// The sum changes when either the selection or the map changes.
        /// </summary>
        ulong version
        {
            get
            {
                return selected.Version + mapData.Version;
            }
        }

        void Awake()
        {
            toggle = GetComponent<Toggle>();
        }

        protected override void dataChanged()
        {
            base.dataChanged();
            selected = Data.GetOne<SelectedData>();
            mapData = Data.GetOne<MapData>();
            toggle.isOn = selected.Selected.GetOne<NodeData>().LaneName == Lane;
        }

        protected override void update()
        {
            if (cachedVersion != version && mapData.IsLaneComplete(Lane))
            {
                // This class only ever activates the image; nothing here hides it again.
                Completed.gameObject.SetActive(true);
            }
        }
    }
}
