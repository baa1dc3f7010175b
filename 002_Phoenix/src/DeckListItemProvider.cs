/*
 * Supplies deck list item sizes to an item-list layout by asking the shared render provider for
 * the bounds a deck would have. Awake builds one mock configuration in the detailed display mode
 * that every size query reuses. The render provider is looked up on the first query and cached for
 * later ones.
 */
using System;
using UnityEngine;
using solnerex.core;
using solnerex.core.deck;
using solnerex.core.layout;
using solnerex.core.layout.itemlist;
using solnerex.core.rendererManagement;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;
using phoenix.deckEditor;
using phoenix.data.deckEditor;
using phoenix.cards;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.renderer;

public class DeckListItemProvider : MonoBehaviour, IItemProvider {
  private RenderProvider rendererProvider;
  private DataComposition mockConfig;

  private void Awake() {
    var modeData = new ModeData(ModeData.DisplayMode.Detailed);
    mockConfig = new DataComposition(
      new VisibilityConfiguration(),
      new HierarchyData(),
      new DeckSelectData(),
      modeData
    );
  }

  public Bounds PrecalculateItemSize(object data, bool selected, int index) {
    if (rendererProvider  == null) {
	rendererProvider = RenderProviderProvider.Find().Provider;
    }

    // Data must be a DeckComponent, otherwise the cast throws InvalidCastException; selected and
    // index do not affect the size.
    DataComposition dataComp = ((DeckComponent)data).Composition;
    var v = rendererProvider.
    GetBoundsForData(dataComp, this.mockConfig.GetOne<VisibilityConfiguration>());
    return v;
  }

  public IListItem RequestRenderer(object data, bool selected, int index, LocalTransform startingPosition) {
    throw new InvalidOperationException ("RequestRenderer not implemented.");
  }

  public void ReleaseRenderer(IListItem itemInstance) {
    throw new InvalidOperationException ("ReleaseRenderer not implemented.");
  }
}
