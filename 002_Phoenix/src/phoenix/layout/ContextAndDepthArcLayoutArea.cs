/*
 * Lays items out in a row centred on a selected index: x grows with each item's distance from the
 * selection, y rises by that offset times the arc, and z steps by depth per index. The area
 * component copies its inspector fields into the inner layout and clamps the selected index it
 * forwards.
 */
using solnerex.core.layout;
using solnerex.core.ui;
using UnityEngine;

namespace phoenix.layout {
    internal sealed class ContextAndDepthArcLayout : OnDemandLayout {
        float arc;

        public float Arc {
            get { return arc;}
            set {
                // Each setter marks the layout dirty only on a real change, so re-applying
                // unchanged values does not force a recalculation.
                if (arc != value)
                {
                    arc = value;
                    markDirty();
                }
            }
        }

        float gap;

        public float Gap {
            get { return gap;}
            set {
                if (gap != value)
                {
                    gap = value;
                    markDirty();
                }
            }
        }

        float depth;

        public float Depth {
            get { return depth;}
            set {
                if (depth != value)
                {
                    depth = value;
                    markDirty();
                }
            }
        }

        int selectedIndex;

        public int SelectedIndex {
            get { return selectedIndex;}
            set {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    markDirty();
                }
            }
        }

        Bounds encapsulatingBounds;

        protected override void recalculate() {
            transforms.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                // With gap 2, selectedIndex 1 and arc 0.005, item 0 sits at x -2, y 0.01; item 1
                // at x 0, y 0; item 2 at x 2, y 0.01, so the row bends up symmetrically on both
                // sides.
                float x = (i - selectedIndex) * gap;
                float y = Mathf.Abs(x) * arc;
                float z = i * depth;
                transforms.Add(new LocalTransform(new Vector3(x, y, z), Vector3.one, Quaternion.identity));
            }
            // The two terms simplify to items.Count * gap, whatever the selected index.
            float boundsX = (items.Count - selectedIndex) * gap - -selectedIndex * gap;
            // items.Count / 2 is integer division, so 5 items give 2.
            float boundsZ = arc * (items.Count / 2);
            encapsulatingBounds = new Bounds(Vector3.zero, new Vector3(boundsX, 0, boundsZ));
        }

        public override Bounds GetEncapsulatingBounds() {
            return encapsulatingBounds;
        }
    }

    public class ContextAndDepthArcLayoutArea : LayoutArea {
        public float Gap;

        public float Arc = 0.005f;

        public float Depth = 0.2f;

        ContextAndDepthArcLayout arcLayout = new ContextAndDepthArcLayout();

        public int SelectedIndex {
            get { return arcLayout.SelectedIndex; }
            set {
                // Clamps against the transforms of the last recalculation; when there are none,
                // the upper bound is -1 and any non-negative value is stored as -1.
                if (value < 0)
                    arcLayout.SelectedIndex = 0;
                else if (value > arcLayout.Transforms.Count - 1)
                    arcLayout.SelectedIndex = arcLayout.Transforms.Count - 1;
                else
                    arcLayout.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Copies the inspector values through the setters, so only values that differ mark the
        /// layout dirty.
        /// </summary>
        protected override void applyFieldsToLayout() {
            arcLayout.Arc = Arc;
            arcLayout.Depth = Depth;
            arcLayout.Gap = Gap;
        }

        protected override ILayout layout {
            get { return arcLayout; }
        }
    }
}
