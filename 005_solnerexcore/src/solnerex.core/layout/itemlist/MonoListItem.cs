/*
 * Stores a list item's datum, index and selection; setting Data runs dataChanged, which subclasses
 * override.
 */
using UnityEngine;

namespace solnerex.core.layout.itemlist
{
    /// A list item behaviour: setting its datum calls dataChanged.
    public class MonoListItem : MonoBehaviour, IListItem
    {
        private object data;

        public object Data
        {
            get { return data; }
            set
            {
                data = value;
                // Runs on every assignment, even one that sets the same datum again.
                dataChanged();
            }
        }

        public int Index { get; set; }

        public bool Selected { get; set; }

        protected virtual void dataChanged()
        {
        }
    }
}
