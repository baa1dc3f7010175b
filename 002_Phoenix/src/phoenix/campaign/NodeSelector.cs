/*
 * Publishes the map node named NodeName to the Node provider whenever the map model changes, or
 * null when no node has that name.
 */
namespace phoenix.campaign
{
    public class NodeSelector : Subscriber<MapData>
    {
        public SubscriptionProvider Node;
        public string NodeName = "fire1";

        protected override void modelChanged()
        {
            Node.Data = Model.GetNode(NodeName);
        }
    }
}
