/*
 * Shows the lane object that matches the selected node's lane colour, and shows the boss lane when
 * the lane name is "boss". Visibility is reapplied only when the selected lane name changes.
 */
using UnityEngine;
using solnerex.core.data;
using phoenix.enums;

namespace phoenix.campaign
{
    public sealed class LaneSelector : VersionedSubscriber<SelectedData>
    {
        const string BOSS = "boss";

        [SerializeField]
        GameObject FireLane;
        [SerializeField]
        GameObject LightLane;
        [SerializeField]
        GameObject WildLane;
        [SerializeField]
        GameObject StormLane;
        [SerializeField]
        GameObject ShadowLane;
        [SerializeField]
        GameObject BossLane;

        /// <summary>
        /// Starts empty, so the first dirty update applies visibility unless the lane name is
        /// itself empty.
        /// </summary>
        string cachedLane = string.Empty;

        protected override void dirtyUpdate()
        {
            var nodeData = Model.Selected.GetOne<NodeData>();
            if (cachedLane != nodeData.LaneName)
            {
                cachedLane = nodeData.LaneName;
                setLanesVisibility(nodeData.LaneName, nodeData.Lane);
            }
        }

        void setLanesVisibility(string lane, Colors color)
        {
            // Light maps to Justice, Wild to Time and Storm to Primal. A colour outside these five
            // hides all five colour lanes.
            FireLane.SetActive(color == Colors.Fire);
            LightLane.SetActive(color == Colors.Justice);
            WildLane.SetActive(color == Colors.Time);
            StormLane.SetActive(color == Colors.Primal);
            ShadowLane.SetActive(color == Colors.Shadow);
            // Compared against lowercase "boss", exactly and case-sensitively.
            BossLane.SetActive(lane == BOSS);
        }
    }
}
