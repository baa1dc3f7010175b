/*
 * Helpers for campaign node names: a boss check by exact match against "Boss", and turning a node
 * name into a lane name.
 */
using solnerex.core.data.composition;

namespace phoenix.campaign
{
    public static class CampaignUtil
    {
        public const string BOSS = "Boss";

        public static string NodeToLane(string nodeName)
        {
            if (nodeName != BOSS)
            {
                // Uppercases only the first character, so "fire" becomes "Fire". An empty name
                // throws on nodeName[0].
                return char.ToUpper(nodeName[0]) + nodeName.Substring(1, nodeName.Length - 1);
            }
            return nodeName;
        }

        public static bool IsBossNode(this DataComposition node)
        {
            return IsBossNode(node.GetOne<NodeData>());
        }

        public static bool IsBossNode(this NodeData node)
        {
            return IsBossNode(node.Node);
        }

        public static bool IsBossNode(string nodeName)
        {
            return nodeName == BOSS;
        }
    }
}
