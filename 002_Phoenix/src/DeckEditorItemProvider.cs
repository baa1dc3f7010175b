using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.cards;
using phoenix.enums;
using phoenix.renderer;
using phoenix.deckEditor;
using phoenix.renderer.configData;
using deckeditor.data;

using UnityEngine;

/// <summary>
/// Non functional item provider. Only provides size calculation.
/// </summary>
public sealed class DeckEditorItemProvider : MonoBehaviour, IItemProvider
{
    public DisplayMode Mode;

    private RenderProvider rendererProvider;
    private PhoenixConfiguration mockConfig;

    private void Awake()
    {
        // This configuration is created once and reused for every size request.
        this.mockConfig = new PhoenixConfiguration(false, true);
        var composition = new DataComposition(mockConfig);
    }

    /// <summary>
    /// Determines the size for this item.
    /// </summary>
    /// <returns>Bounds of this item.</returns>
    /// <param name="data">Item data.</param>
    /// <param name="selected">A flag indicating whether the item is selected.</param>
    /// <param name="index">Index in the list.</param>
    public Bounds PrecalculateItemSize(object data, bool selected, int index)
    {
        // The renderer provider is looked up on the first size request and cached after that.
        if (this.rendererProvider == null)
        {
            rendererProvider = RenderProviderProvider.Find().Provider;
        }
        // data must be a DataComposition, or the cast throws InvalidCastException.
        var bounds = this.rendererProvider.GetBoundsForData((DataComposition)data, this.mockConfig);
        // The y and z sizes are swapped before returning, so a size of (2, 0.1, 3) becomes (2, 3,
        // 0.1).
        bounds.size = new Vector3(bounds.size.x, bounds.size.z, bounds.size.y);
        return bounds;
    }

    /// <summary>
    /// N/A - No renderers are instantiated by this class.
    /// </summary>
    public IListItem RequestRenderer(object data, bool selected, int index, LocalTransform startingPosition)
    {
        // Only size calculation is supported; both renderer methods always throw.
        throw new System.InvalidOperationException("RequestRenderer not implemented.");
    }

    /// <summary>
    /// N/A - No renderers are instantiated by this class.
    /// </summary>
    public void ReleaseRenderer(IListItem itemInstance)
    {
        throw new System.InvalidOperationException("ReleaseRenderer not implemented.");
    }
}
