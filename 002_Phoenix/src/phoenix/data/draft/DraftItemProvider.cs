/*
 * Supplies item sizes for draft cards to an item list by asking the shared RenderProvider for the
 * bounds of each card's data under a visibility configuration.
 */
using System;
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;
using solnerex.core.rendererManagement;
using phoenix.data.carousel;
using phoenix.data.deckeditor.data;
using phoenix.data.DeckEditor.render;
using phoenix.DeckEditor;
using phoenix.cards;
using UnityEngine;
using phoenix.renderer.configData;
using solnerex.core.Serialization;
using solnerex.core.rendererManagement.configData;
using solnerex.core.data.composition.annotations;

namespace phoenix.data.draft
{
    public class DraftItemProvider : MonoBehaviour, IItemProvider
    {
        public DisplayMode Mode;

        private RenderProvider rendererProvider;
        private PhoenixConfiguration mockConfig;

        /// <summary>
        /// The first call fetches the RenderProvider and builds a configuration that later calls
        /// reuse. The data argument must be a DataComposition, or the cast throws
        /// InvalidCastException; selected and index are not used.
        /// </summary>
        public Bounds PrecalculateItemSize(object data, bool selected, int index)
        {
            if (rendererProvider == null)
            {
                rendererProvider = RenderProviderProvider.Find().Provider;

                mockConfig = new PhoenixConfiguration(false, true);
                new DataComposition(mockConfig);
            }
            Bounds bounds = rendererProvider.GetBoundsForData((DataComposition)data,
                                                              mockConfig.GetOne<VisibilityConfiguration>());
            return bounds;
        }

        public IListItem RequestRenderer(object data, bool selected, int index, LocalTransform startingPosition)
        {
            throw new InvalidOperationException("RequestRenderer not implemented.");
        }

        public void ReleaseRenderer(IListItem itemInstance)
        {
            throw new InvalidOperationException("ReleaseRenderer not implemented.");
        }
    }
}
