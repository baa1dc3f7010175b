/*
 * Reports a node's archetype reward count as a quantity, with a version that follows the node's
 * changes.
 */
using phoenix.UI.widgits;

namespace phoenix.campaign
{
    class NodeRewardQuantity : QuantityLookup
    {
        readonly NodeData node;

        public NodeRewardQuantity(NodeData node)
        {
            this.node = node;
        }

        public override ulong Version
        {
            // Adding the node's version means a change in either the base or the node raises the
            // result.
            get { return base.Version + node.Version; }
        }

        public override int Quantity
        {
            get { return node.ArchetypeRewards.Count; }
        }
    }
}
