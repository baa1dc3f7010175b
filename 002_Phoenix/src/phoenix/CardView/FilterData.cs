/*
 * Versioned filter state holding one active flag. Setting it to a different value marks the
 * component dirty; setting the same value changes nothing.
 */
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.CardView {

    public class FilterData : VersionedDataComponent {
        private bool filterActive;
        public bool FilterActive {
            get {
                return filterActive;
            }
            set {
                if (value != filterActive) {
                    filterActive = value;
                    markDirty();
                }
            }
        }



    }
}
