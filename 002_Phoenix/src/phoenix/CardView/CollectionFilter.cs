/*
 * Base for card-collection filters bound to a FilterData model. On update the model's active flag
 * is copied into FilterActive, and Toggle and Reset write to the model. Matches passes an item
 * only when the model is active and the subclass's success test accepts it.
 */
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.CardView {
    public abstract class CollectionFilter : Subscriber<FilterData> {
        public bool FilterActive;
        public abstract bool success(DataComposition item);

        public abstract string FilterKey { get; }

        protected override void update() {
            base.update();
            if (Model != null) {
                if (FilterActive != Model.FilterActive) {
                    FilterActive = Model.FilterActive;
                }
            }
        }

        public bool Matches(DataComposition item) {
            return Model.FilterActive && success(item);
        }

        public void Toggle() {
            toggle();
        }

        protected virtual void toggle() {
            Model.FilterActive = !Model.FilterActive;
        }


        public virtual void Reset() {
            Model.FilterActive = false;
        }
    }
}
