using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using phoenix.data;

using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.ids;
using solnerex.core.data.composition;

using phoenix.enums;
using phoenix.attributes;

using phoenix.DeckEditor.wizard;

namespace phoenix.deckEditor{
  /// <summary>
  /// A collection of Phoenix cards, often a subset of all phoenix cards.
  /// </summary>
  public sealed class ArchetypeStacks : IArchetypeStacks{

    #region Private properties

    /// <summary>
    /// The internal collection of Phoenix cards and their counts
    /// </summary>
    private readonly VersionedMap<ArchetypeID,int> counts;

    /// <summary>
    /// A list of all Phoenix cards
    /// </summary>
    private readonly Archetypes archetypes;

    private readonly ReadOnlyDictionary<ArchetypeID,int> _Counts;

    private readonly Dictionary<ArchetypeID,ArchetypeStack> stackMap;
    private readonly List<ArchetypeStack> stackList;
    private readonly Dictionary<ArchetypeID,PhoenixCardArchetype> cardsByArchetypeIDMap;
    private readonly ReadOnlyDictionary<ArchetypeID,PhoenixCardArchetype> _CardsByArchID;

    private int totalCardCount;
    
    #endregion

    /// <summary>
    /// If this is true, premium cards are combined with their counterpart
    /// </summary>
    public readonly bool CombinePremiums;

    public ArchetypeStacks(ArchetypeSourceData.Sources source,bool calculateTotals = false){
      // When true, a premium card and its common share one stack keyed by the premium ID.
      CombinePremiums = calculateTotals;

      Source = source;
      Finder.TryFind(out archetypes);
      counts = new VersionedMap<ArchetypeID,int>();
      _Counts = new ReadOnlyDictionary<ArchetypeID,int>(counts);
      stackMap = new Dictionary<ArchetypeID,ArchetypeStack>();
      stackList = new List<ArchetypeStack>();
      cardsByArchetypeIDMap = new Dictionary<ArchetypeID,PhoenixCardArchetype>();
      _CardsByArchID = new ReadOnlyDictionary<ArchetypeID,PhoenixCardArchetype>(cardsByArchetypeIDMap);
    }

    public ArchetypeSourceData.Sources Source{get;private set;}
    public ReadOnlyDictionary<ArchetypeID,int> Counts{
      get{return _Counts;}
    }

    /// <summary>
    /// Reading any of these views first rebuilds the stacks if counts or archetypes changed since
    /// the last build.
    /// </summary>
    public IList<ArchetypeStack> Stacks {
      get {
        updateStacks();
        return stackList;
      }
    }
    IEnumerable<ArchetypeStack> IArchetypeStacks.Stacks { get { return Stacks; } }
    public ReadOnlyDictionary<ArchetypeID,ArchetypeStack> StacksByArchID{
      get{
        updateStacks();
        return new ReadOnlyDictionary<ArchetypeID,ArchetypeStack>(stackMap);
      }
    }

    public ReadOnlyDictionary<ArchetypeID,PhoenixCardArchetype> CardsByArchID {
      get {
        updateStacks();
        return _CardsByArchID;
      }
    }

    #region Mutators

    /// <summary>
    /// Sets the specified card count
    /// </summary>
    /// <param name="id">Archetype identifier</param>
    /// <param name="count">CardCount value</param>
    public void SetCount(ArchetypeID id, int count) {
      // Negative counts are stored as 0. The entry stays, so a zero-count card still shows for
      // None, Sideboard and Draft sources.
      counts[id] = Math.Max(count, 0);
      updateStacks();
    }

    /// <summary>
    /// Changes a card count by an amount
    /// </summary>
    /// <param name="id">Archetype identifier</param>
    /// <param name="add">Amount to add (or negative in the case of subtract</param>
    public void AddToCount(ArchetypeID id, int add) {
      int count;
      counts.TryGetValue(id, out count);
      // A result of exactly 0 drops the entry: 2 plus -2 removes it, 2 plus 1 stores 3.
      if (count+add == 0) {
        counts.Remove(id);
      } else {
        counts[id] = count+add;
      }
      updateStacks();
    }

    /// <summary>
    /// Sets all cards' counts.
    /// </summary>
    /// <param name="newCounts">New counts.</param>
    public void SetAllCounts(IDictionary<ArchetypeID,int> newCounts) {
      counts.Set(newCounts);
      updateStacks();
    }

    #endregion

    #region Remove

    /// <summary>
    /// Removes the given card from the collection entirely
    /// </summary>
    /// <param name="id">Archetype identifier</param>
    public void RemoveStack(ArchetypeID id) {
      if (counts.Remove(id)) {
        // Bumped here because the rebuild only bumps the stacks version when a new stack is
        // created.
        stacksVersion += 1;
        updateStacks();
      }
    }

    /// <summary>
    /// Clears all cards from the collection.
    /// </summary>
    public void Clear() {
      counts.Clear();
      stacksVersion += 1;
      updateStacks();
    }
    #endregion

    #region Count

    /// <summary>
    /// The total card count.
    /// </summary>
    public int TotalCardCount{
      get {
        updateStacks();
        return totalCardCount;
      }
    }

    #endregion

    #region Stack

    ArchetypeStack createStack(PhoenixCardArchetype archetype, PhoenixCardArchetype premiumArchetype = null) {
      var s = new ArchetypeStack(archetype, this, premiumArchetype);
      var dComp = new DataComposition();
      dComp.Add(s);
      dComp.Add(new ArchetypeSourceData(Source));
      return s;
    }

    void updateStacks(){
      // Rebuild only when the counts or archetype versions moved since the last build.
      if(cachedCounts != CountsVersion){
        cachedCounts = CountsVersion;

        // stackMap is not cleared, so existing stack objects are reused and keep their flags;
        // unlisted ones are pruned after the loop.
        stackList.Clear();
        cardsByArchetypeIDMap.Clear();
        totalCardCount = 0;

        bool added = false;
        foreach(var kvp in counts) {
          // Zero-count entries become stacks only for the None, Sideboard and Draft sources.
          if (kvp.Value != 0 || Source == ArchetypeSourceData.Sources.None || Source == ArchetypeSourceData.Sources.Sideboard || Source == ArchetypeSourceData.Sources.Draft) {
            ArchetypeStack stack = null;

            ArchetypeComponent common, premium = null;
            if (archetypes.All.TryGetValue(kvp.Key, out common)) {
              cardsByArchetypeIDMap.Add(kvp.Key, (PhoenixCardArchetype)common);
              var key = kvp.Key;
              if (CombinePremiums) {
                // Both the common and the premium entry resolve to the premium ID as key, so
                // common 3 and premium 1 give one stack and add 4 to the total.
                var premID = ((AttributeDataComponent)common).GetAttribute<ArchetypeID>(PhoenixAttributes.PremiumID).Value;
                if (premID != null) {
                  key = premID;
                  // This card is the premium card, but it's in the collection.  We should instead put it as part of its non-premium card.
                  if (kvp.Key.IdEquals(premID)) {
                    premium = common;
                    common = GetCommonArchetypeForPremiumID(premID);
                  } else {
                    archetypes.All.TryGetValue(premID, out premium);
                  }
                }
              }
              // The first of the two entries creates the shared stack; the second finds it under
              // the same key.
              if (!stackMap.TryGetValue(key, out stack)) {
                stack = createStack((PhoenixCardArchetype)common, (PhoenixCardArchetype)premium);
                stackMap[key] = stack;
                added = true;
              }
              // If the card's own key has no entry in the stack map yet, point it at the stack as well
              if (!stackMap.ContainsKey(kvp.Key)) {
                stackMap[kvp.Key] = stack;
              }

              totalCardCount += kvp.Value;
              // A combined stack is met once per entry but listed only once.
              if (!stackList.Contains(stack)) {
                stackList.Add(stack);
              }
            }else{
              Debug.LogErrorFormat("Sent an ArchetypeID from server that isn't a valid Archetype: {0}",kvp.Key);
            }
          }
        }

        // Remove any null-count items from the map (might be premium cards.
        List<ArchetypeID> deleteCards = new List<ArchetypeID>(stackMap.Count-stackList.Count);
        // Map entries whose stack was not listed in this pass are dropped, together with their
        // stack objects.
        foreach(var kvp in stackMap) {
          if (!stackList.Contains(kvp.Value)) {
            deleteCards.Add(kvp.Key);
          }
        }
        foreach (var key in deleteCards) {
          stackMap.Remove(key);
        }

        // StacksVersion moves only when a new stack object appears, not when counts change.
        if (added) {
          stacksVersion += 1;
        }
      }
    }
    #endregion

    /// <summary>
    /// Arbitrarily adds 200 of each basic land in the game to the given dictionary of counts.
    /// </summary>
    /// <param name="tempCounts">Temp counts.</param>
    void arbitrarilyAddBasicRunes(Dictionary<ArchetypeID,int> tempCounts) {
      var basicMana = new BasicMana();
      foreach(var kvp in basicMana.NonPremium) {
        foreach(var ai in kvp.Value) {
          tempCounts.Add(ai, 200);
        }
      }
      foreach(var kvp in basicMana.Premium) {
        foreach(var ai in kvp.Value) {
          tempCounts.Add(ai, 200);
        }
      }
    }

    #region Versioning
    ulong stacksVersion = 1;
    private ulong cachedCounts;
    public ulong StacksVersion {
      // Both versions include the archetypes version, so an archetypes change also forces a
      // rebuild.
      get{return stacksVersion+archetypes.Version;}
    }
    public ulong CountsVersion {
      get{return counts.Version+archetypes.Version;}
    }
    #endregion

    ArchetypeComponent GetCommonArchetypeForPremiumID(ArchetypeID premiumID) {
      // The first card whose PremiumID attribute is this ID but which is not the premium card
      // itself.
      return archetypes.All.Values.FirstOrDefault(x => ((AttributeDataComponent)x).GetAttribute<ArchetypeID>(PhoenixAttributes.PremiumID).Value == premiumID && !(x.ArchetypeID.IdEquals(premiumID)));
    }
  }
}
