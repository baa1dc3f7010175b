/*
 * Presents a deck's card stacks as a read-only list in deck-list order. Items rebuilds when the
 * sum of the stack and count versions changes. A rebuild sorts every card archetype the stacks
 * know about and maps each one to its stack. Counts, totals and the archetype lookup pass straight
 * through to the wrapped stacks.
 */
using System.Linq;
using System.Collections.Generic;
using phoenix.deckEditor;
using phoenix;
using solnerex.core.archetypes;
using solnerex.core.ids;
using phoenix.data;
using System.Collections.ObjectModel;
using solnerex.core.data.composition;
using deckeditor;

public sealed class DeckSource : deckeditor.ICardSource {

  #region 

  private readonly ArchetypeStacks stacks;

  #endregion

  public DeckSource(ArchetypeStacks stacks) {
    this.stacks = stacks;
  }

  #region Public stuff

  public ArchetypeSourceData.Sources ArchetypeSource {
    get{return ArchetypeSourceData.Sources.Deck;}
  }

  public ReadOnlyCollection<ArchetypeStack> Items {
    get {
      updateItems();
      // Each call returns a new read-only wrapper over the same cached list.
      return new ReadOnlyCollection<ArchetypeStack>(items);
    }
  }

  public ReadOnlyDictionary<ArchetypeID,int> CardCounts {
    get{return stacks.Counts;}
  }
  public int TotalCardCount {
    get{return stacks.TotalCardCount;}
  }
  private readonly List<PhoenixCardArchetype> sortedCards = new List<PhoenixCardArchetype>();
  private readonly List<ArchetypeStack> items = new List<ArchetypeStack>();
  private ulong cachedVersion;
  private void updateItems() {
    // Unlike CollectionSource, count changes also trigger a rebuild here.
    if (cachedVersion != StackVersion + CountsVersion) {
      cachedVersion = StackVersion+CountsVersion;
      items.Clear();
      var dictByStack = stacks.StacksByArchID;
      var dictByCard = stacks.CardsByArchID;

      if (sortedCards.Capacity < dictByCard.Count) {
        sortedCards.Capacity = dictByCard.Count;
      }
      sortedCards.Clear();
      foreach(var kvp in dictByCard) {
        sortedCards.Add(kvp.Value);
      }
      sortedCards.Sort(SortUtil.SortCardsForDeckList);

      // Several archetype IDs can map to one stack, such as a premium card combined with its
      // common counterpart, so the same stack can come up more than once.
      foreach(var archetype in sortedCards) {
        var stack = dictByStack[archetype.ArchetypeID];
        // We don't want to add duplicate stacks.
        if (!items.Contains(stack)) {
          items.Add(stack);
        }
      }
    }
  }

  public IDictionary<ArchetypeID,PhoenixCardArchetype> CardsByArchID {
    get {
      return stacks.CardsByArchID;
    }
  }

  #endregion

  #region 
  
  public ulong StackVersion {get {return stacks.StacksVersion;}}
  public ulong CountsVersion {get {return stacks.CountsVersion;}}

  #endregion
}
