/*
 * Holds items and their computed transforms, recalculating lazily: SetItems marks the layout dirty
 * only when the count or some item's center or size differs, and a read of Transforms or Version
 * runs recalculate once and bumps the version.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace solnerex.core.layout
{
    /// A layout that recalculates its transforms only when they are read after a change (markDirty).
    public abstract class OnDemandLayout : ILayout
    {
        protected readonly List<LocalTransform> transforms = new List<LocalTransform>();
        protected readonly List<Bounds> items = new List<Bounds>();
        bool dirty = true;
        ulong version;

        public IList<LocalTransform> Transforms
        {
            get
            {
                refresh();
                return transforms;
            }
        }

        public IList<Bounds> Items
        {
            get { return items; }
        }

        public ulong Version
        {
            get
            {
                refresh();
                return version;
            }
        }

        public void SetItems(IList<Bounds> newItems)
        {
            // When the count matches and every center and size is equal, nothing is marked dirty,
            // so Version stays put.
            if (newItems.Count == items.Count && !newItems.Where((b, i) => b.center != items[i].center || b.size != items[i].size).Any())
            {
                return;
            }
            items.Clear();
            items.AddRange(newItems);
            markDirty();
        }

        public abstract Bounds GetEncapsulatingBounds();

        protected void markDirty()
        {
            dirty = true;
        }

        protected abstract void recalculate();

        void refresh()
        {
            if (!dirty) return;
            // The flag is cleared before recalculate, so a read of Transforms or Version inside it
            // returns at once instead of recursing.
            dirty = false;
            recalculate();
            // The layout starts dirty, so the first read recalculates and moves Version from 0 to
            // 1.
            version++;
        }
    }
}
