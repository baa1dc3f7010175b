/*
 * Forwards the subscribed data to the assigned card area whenever it changes.
 */
using UnityEngine;

namespace phoenix.match.area {
    public class SingleCardRenderer : Subscriber {

        [SerializeField] SingleCardArea cardArea;

        protected override void dataChanged() {
            cardArea.Card = Data;
        }
    }
}
