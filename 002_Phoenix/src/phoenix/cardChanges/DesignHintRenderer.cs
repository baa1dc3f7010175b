/*
 * Turns each configured hint object on or off by whether the card's change hints list its prefix,
 * and checks again each time the subscribed hints model changes.
 */
using System;
using phoenix.cardChanges.data;
using UnityEngine;

namespace phoenix.cardChanges {
    internal class DesignHintRenderer : Subscriber<DesignChangeHints> {
        [Serializable]
        public class Hint {
            public string prefix;
            public GameObject hintObject;
        }

        [SerializeField] private Hint[] hints = new Hint[0];

        protected override void modelChanged() {
            base.modelChanged();

            updateView();
        }

        private void updateView() {
            foreach(var hint in hints) {
                // Entries with no object assigned in the inspector are skipped.
                if(hint.hintObject != null) {
                    hint.hintObject.SetActive(model.Shown(hint.prefix));
                }
            }
        }
    }
}
