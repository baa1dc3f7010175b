using System.Collections.Generic;
using System.Linq;
using solnerex.core.layout.bounds;
using solnerex.core.layout.itemlist;
using UnityEngine;

namespace solnerex.core.layout
{
    /// A behaviour that holds a layout, hands it its serialized fields and, beside an ItemList, one item per entry of the list
    /// (each of the LayoutBounds' item bounds).
    public abstract class LayoutArea : MonoBehaviour, ILayoutConfiguration
    {
        protected abstract ILayout layout { get; }

        protected virtual void applyFieldsToLayout() {}

        public ILayout Layout
        {
            get { return layout; }
        }

        public IList<LocalTransform> Transforms
        {
            get { return layout.Transforms; }
        }

        public ulong Version
        {
            get { return layout.Version; }
        }

        public void SetItems(IList<Bounds> items)
        {
            layout.SetItems(items);
        }

        public void UpdateLayoutConfiguration()
        {
            applyFieldsToLayout();
            var list = GetComponent<ItemList>();
            if (list != null)
            {
                var bounds = GetComponent<LayoutBounds>();
                var item = bounds != null ? bounds.ItemBounds : new Bounds(Vector3.zero, Vector3.one);
                SetItems(Enumerable.Repeat(item, list.Data.Count).ToList());
            }
        }

        public virtual int GetLayoutIndex(int itemIndex)
        {
            return itemIndex;
        }
    }
}
