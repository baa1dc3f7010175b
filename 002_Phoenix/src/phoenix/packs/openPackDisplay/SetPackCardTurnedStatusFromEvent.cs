/*
 * Animation event hook that tells the open-packs controller no card remains to reveal once a card
 * has turned.
 */
using phoenix.commerce.openPackDisplay;
using UnityEngine;

namespace phoenix.packs.openPackDisplay
{
    public class SetPackCardTurnedStatusFromEvent : MonoBehaviour
    {
        [SerializeField]
        private OpenPacksController packController;

        public void Event_PackCardTurned()
        {
            packController.HaveCardToReveal = false;
        }
    }
}
