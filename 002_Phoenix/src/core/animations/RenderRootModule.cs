using phoenix.match;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;
using UnityEngine;

namespace core.animations
{
    /// A part of an animated effect's RenderRoot that changes how the card carried there is shown (its display mode,
    /// its zoom...), after the root has placed it; the modules of a root run in their execution order.
    public abstract class RenderRootModule : MonoBehaviour
    {
        public abstract void UpdateCard(RenderRoot root, DataComposition card, VisibilityConfiguration config);

        protected abstract int ExecutionOrder { get; }

        /// Runs the root's modules on the card, in their execution order.
        public static void UpdateAll(RenderRoot root, DataComposition card, VisibilityConfiguration config)
        {
            var modules = root.GetComponents<RenderRootModule>();
            System.Array.Sort(modules, (a, b) => a.ExecutionOrder.CompareTo(b.ExecutionOrder));
            foreach (var module in modules)
            {
                module.UpdateCard(root, card, config);
            }
        }
    }
}
