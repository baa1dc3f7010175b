/*
 * Presents a collection's card stacks as a filtered, sorted, read-only list. Reading Items
 * rebuilds the list only when the stacks' version plus the filters' version has changed. During a
 * rebuild, archetypes that pass every filter are sorted with the reward or collection comparator
 * chosen at construction, then mapped back to their stacks by archetype ID. Counts and totals pass
 * straight through to the wrapped stacks.
 */
using phoenix.deckEditor;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using phoenix;
using solnerex.core.archetypes;
using solnerex.core.ids;
using phoenix.data;
using UnityEngine;
using solnerex.core.data.composition;
using deckeditor;

using deckeditor.data;

public sealed class CollectionSource : deckeditor.ICardSource {

  #region 

  private readonly ArchetypeSourceData.Sources src;
  private readonly IArchetypeStacks stacks;
  private readonly DeckEditFilterData[] filters;
  private readonly phoenix.CardView.CollectionViewProvider.SortType sortType;

  #endregion

  public CollectionSource(IArchetypeStacks collection, phoenix.CardView.CollectionViewProvider.SortType sortType , params DeckEditFilterData[] filters) {
    stacks = collection;
    src = ArchetypeSourceData.Sources.Collection;
    this.filters = filters;
    items = new List<ArchetypeStack>();
    // Items hands out this one wrapper, so callers holding it see later rebuilds of the list.
    _Items = new ReadOnlyCollection<ArchetypeStack>(items);
    this.sortType = sortType;
    sortedCards = new List<PhoenixCardArchetype>();
  }

  #region Public stuff

  public ArchetypeSourceData.Sources ArchetypeSource {
    get{return src;}
  }

  public ReadOnlyCollection<ArchetypeStack> Items {
    get {
      updateItems();
      return _Items;
    }
  }

  public ReadOnlyDictionary<ArchetypeID,int> CardCounts {
    get{return stacks.Counts;}
  }
  public int TotalCardCount {
    get{return stacks.TotalCardCount;}
  }
  private readonly List<PhoenixCardArchetype> sortedCards;
  private readonly List<ArchetypeStack> items;
  private readonly ReadOnlyCollection<ArchetypeStack> _Items;
  /// <summary>
  /// The sum in filterVersion starts at 1, so the first Items read normally finds a mismatch and
  /// rebuilds.
  /// </summary>
  ulong cachedStackVersion=0;
  private void updateItems() {
    // Only stack and filter versions are compared, so a count change alone does not trigger a
    // rebuild.
    if (cachedStackVersion != StackVersion) {
      cachedStackVersion = StackVersion;

      var count = stacks.Stacks.Count();
      if (sortedCards.Capacity < count) {
        sortedCards.Capacity = count;
      }
      foreach(var item in stacks.Stacks) {
        if(filter(item.Archetype)){
          sortedCards.Add(item.Archetype);
        }
      }
      if (sortType == phoenix.CardView.CollectionViewProvider.SortType.Rewards) {
        sortedCards.Sort(SortUtil.SortCardsForRewardPreviewView);
      } else {
        sortedCards.Sort(SortUtil.SortCardsForCollectionView);
      }

      var byID = stacks.StacksByArchID;

      items.Clear();
      foreach(var pa in sortedCards) {
        items.Add(byID[pa.ArchetypeID]);
      }
      // Emptied after use so the next rebuild starts from nothing while keeping its capacity.
      sortedCards.Clear();
    }
  }

  #endregion

  #region Filtering stuff

  /// <summary>
  /// A card passes only if every filter matches; with no filters, every card passes.
  /// </summary>
  bool filter(PhoenixCardArchetype card) {
    bool ret = true;
    foreach(var filter in filters) {
      if (!filter.Matches(card)) {
        ret = false;
        break;
      }
    }
    return ret;
  }

  /// <summary>
  /// Example: filters at versions 3 and 4 give 1 + 3 + 4 = 8.
  /// </summary>
  ulong filterVersion {
    get {
      ulong sum = 1;
      foreach(var filter in filters) {
        sum += filter.Version;
      }
      return sum;
    }
  }

  #endregion

  #region Versioning
  
  public ulong StackVersion {get {return stacks.StacksVersion+filterVersion;}}
  public ulong CountsVersion {get {return stacks.CountsVersion+filterVersion;}}

  #endregion
}
