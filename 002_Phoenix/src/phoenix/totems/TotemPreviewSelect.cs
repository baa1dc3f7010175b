/*
 * Points the totem preview at the totem chosen in the select context, and finds the matching
 * thumbnail product. On Start, each assigned ArchetypeObject gets its ID from the SelectedTotem
 * component of the context object named by contextName. If a thumbnail provider is assigned, it
 * then scans every product from the ProductProvider. It keeps the composition of a Collectibles
 * product whose ArchetypeComponent matches the playmat's new ID. Other components, such as
 * TotemPreviewButtonManager, reach the playmat through PlaymatArchetypeObject.
 */
using solnerex.core;
using solnerex.core.ids;
using phoenix.commerce;
using phoenix.command;
using phoenix.data.context;
using phoenix.rewards;
using UnityEngine;
using phoenix.enums;

namespace phoenix.totems {
    class TotemPreviewSelect : MonoBehaviour {
        /// <summary>
        /// Read-only access to the serialized playmat so other components can find its animator.
        /// </summary>
        public ArchetypeObject PlaymatArchetypeObject { get { return playmatArchetypeObject; } }

        [SerializeField]
        private ArchetypeObject playmatArchetypeObject;
        [SerializeField]
        private ArchetypeObject totemButtonAnchor;
        [SerializeField]
        private SubscriptionProvider thumnailProvider;
        [SerializeField]
        private string contextName = "TotemSelectContext";

        void Start() {
            if (playmatArchetypeObject != null) {
                playmatArchetypeObject.ID = ContextObjectUtil.GetContextObjectByComponent<SelectedTotem>(contextName).Totem;
            }

            // The button anchor gets the same totem ID as the playmat, so both show the same
            // selection.
            if (totemButtonAnchor != null) {
                totemButtonAnchor.ID = ContextObjectUtil.GetContextObjectByComponent<SelectedTotem>(contextName).Totem;
            }

            if (thumnailProvider != null) {
                var productProvider = Finder.FindOrThrow<ProductProvider>();
                // The loop does not break, so if several collectibles match, the last one in All
                // wins.
                foreach (var p in productProvider.All) {
                    if (p.ProductType.HasValue) {
                        if (p.ProductType.Value == ProductTypes.Collectibles) {
                            // This compares against playmatArchetypeObject.ID, which was set
                            // above, so the ID assignment must run before this scan.
                            if (p.ProductType.HasValue && p.Composition.GetOne<solnerex.core.archetypes.ArchetypeComponent>().ArchetypeID == playmatArchetypeObject.ID) {
                                thumnailProvider.Data = p.Composition;
                            }
                        }
                    }
                }
            }
        }
    }
}
