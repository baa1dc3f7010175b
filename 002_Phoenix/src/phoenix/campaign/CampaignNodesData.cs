/*
 * Versioned model of a campaign's nodes grouped by color lane, plus the selected lane. Setting
 * SelectedNodesColor to a new value marks the data dirty, while setting the same value does
 * nothing. Node lists are exposed by reference, so editing them does not mark the data dirty.
 * Lookups return null for a color that has no entry.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using phoenix.enums;
using solnerex.core.util;
using phoenix.data;
using System.Linq;
using solnerex.core.data;

namespace phoenix.campaign
{
    public class CampaignNodesData : VersionedDataComponent
    {
        private Colors selectedNodesColor = Colors.Colorless;
        /// <summary>
        /// The constructor replaces this dictionary with its argument, so the comparer of the
        /// dictionary passed in is the one that applies.
        /// </summary>
        private Dictionary<Colors, List<DataComposition>> nodes = new Dictionary<Colors, List<DataComposition>>(ColorsComparer.Default); // Colors to NodeData
        public CampaignNodesData(Dictionary<Colors, List<DataComposition>> nodes, Colors initialSelectedColor)
        {
            this.nodes = nodes;
            // Goes through the setter, so an initial color of Colorless matches the field's
            // default and does not call markDirty.
            SelectedNodesColor = initialSelectedColor;
        }

        public Colors SelectedNodesColor
        {
            get { return this.selectedNodesColor; }
            set
            {
                if (this.selectedNodesColor == value) return;

                this.selectedNodesColor = value;
                base.markDirty();
            }
        }

        public Dictionary<Colors, List<DataComposition>> Nodes
        {
            get { return this.nodes; }
        }

        public List<DataComposition> GetNodesForColor(Colors color)
        {
            if (!Nodes.ContainsKey(color)) return null;
            return Nodes[color];
        }

        public List<DataComposition> GetNodesForSelectedColor()
        {
            return GetNodesForColor(SelectedNodesColor);
        }
        
        public DataComposition GetNextAvailableNodeForColor(Colors color)
        {
            List<DataComposition> colorNodes = GetNodesForColor(color);
            if (colorNodes == null) return null;
            // Returns the first node, in lane order, whose NodeData status is Available; returns
            // null if there is no such node or no such lane.
            return colorNodes.FirstOrDefault((node) => node.GetOne<NodeData>().Status == OpponentStatus.Available);
        }

        public DataComposition GetNextAvailableNodeForSelectedColor()
        {
            return GetNextAvailableNodeForColor(SelectedNodesColor);
        }

        public override string ToString()
        {
            return string.Format("CampaignNodesData - Nodes \n({0})\n]", solnerex.core.util.StringUtil.JoinString(Nodes[SelectedNodesColor], "\n"));
        }
    }
}
