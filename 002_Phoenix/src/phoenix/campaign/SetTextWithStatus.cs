/*
 * Sets the Text from the node's status, using the Complete, Unavailable or Available text.
 */
using phoenix.animation.sequence;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.campaign
{
    internal sealed class SetTextWithStatus : VersionedSubscriber<NodeData>
    {
        [SerializeField]
        private string AvailableText = string.Empty;
        [SerializeField]
        private string UnavailableText = string.Empty;
        [SerializeField]
        private string CompleteText = string.Empty;

        protected override void dirtyUpdate()
        {
            string stringToSet;
            switch (model.Status)
            {
                case OpponentStatus.Complete:
                    stringToSet = CompleteText;
                    break;
                case OpponentStatus.Unavailable:                   
                    stringToSet = UnavailableText;
                    break;
                // Available and any other status share the Available text. The chosen key is
                // passed through L.LT before display.
                default:                   
                    stringToSet = AvailableText;
                    break;
            }
            GetComponent<Text>().text = L.LT(stringToSet);
        }
    }
}
