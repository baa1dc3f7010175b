/*
 * Transaction request that sells card archetypes for the currency PhoenixStones. Sending the
 * request also subscribes to two collection-removal messages, and each removed item whose
 * archetype is part of this sale is marked complete. After the response, postResponse yields every
 * frame until all sold archetypes are marked or an error is set, then removes both listeners.
 */
using System;
using solnerex.core.archetypes;
using solnerex.core.collection.messages.incoming;
using solnerex.core.commerce.messages.incoming;
using solnerex.core.commands;
using solnerex.core.data.composition;
using System.Collections.Generic;
using solnerex.core.localization;
using System.Linq;
using phoenix.commerce.messages;
using phoenix.commerce.messages.incoming;
using phoenix.DeckEditor;
using UnityEngine;

namespace phoenix.commerce.commands
{

  internal class SellArchetypesCommand : TransactionRequest<ArchetypesSold, ArchetypesSellFailure>
  {
    #region Data Members

    private readonly Dictionary<ArchetypeID, int> archsToSell;
    /// <summary>
    /// One flag per archetype being sold, all false at construction; postResponse waits for every
    /// flag to become true.
    /// </summary>
    private Dictionary<ArchetypeID, bool> sellComplete = new Dictionary<ArchetypeID, bool>();

    #endregion

    #region Public API
    public SellArchetypesCommand(Dictionary<ArchetypeID, int> archsToSell)
    {
      // The caller's dictionary is kept by reference, not copied.
      this.archsToSell = archsToSell;
      foreach(var arch in archsToSell)
      {
        sellComplete.Add(arch.Key, false);
      }
    }

    protected override void sendRequest()
    {
      var currency = "PhoenixStones";

      // Listeners are registered before the write so removal messages that arrive right after the
      // request are not missed.
      Session.AddListener<ItemsRemovedFromCollection>(handleItemsRemovedFromCollection);
      Session.AddListener<solnerex.core.collection.messages.incoming.ItemsRemovedFromCollectionById> (handleItemsRemovedFromCollectionById);
      // Sell price info is derived from the same map that is being sold.
      Session.Write(Outgoing.SellArchetypes(archsToSell, Outgoing.GetSellPriceInfo(archsToSell), currency));
    }
    #endregion

    protected override string getErrorMessage(ArchetypesSellFailure msg)
    {
      return msg.Error;
    }

    protected override TransactionType transactionType
    {
      get { return TransactionType.SellArchetype; }
    }

    private void handleItemsRemovedFromCollection(ItemsRemovedFromCollection evt)
    {
      foreach(var item in evt.Items)
      {
        // Items for archetypes outside this sale are ignored; an archetype already marked simply
        // stays true.
        if(sellComplete.Keys.Contains(item.ArchetypeID))
        {
          sellComplete[item.ArchetypeID] = true;
        }
      }
    }

    /// <summary>
    /// Same marking as the handler above, for the removal message that carries items by ID.
    /// </summary>
    private void handleItemsRemovedFromCollectionById(solnerex.core.collection.messages.incoming.ItemsRemovedFromCollectionById evt)
    {
      foreach(var item in evt.Items)
      {
        if(sellComplete.Keys.Contains(item.archetypeID))
        {
          sellComplete[item.archetypeID] = true;
        }
      }
    }

    protected override System.Collections.IEnumerator postResponse()
    {
        // Example: when selling A and B, a removal of A alone leaves B false, so the loop keeps
        // yielding until B arrives or Error becomes non-empty. With an empty sale map, All returns
        // true and the loop exits at once.
        while(!sellComplete.Values.All(x => x) && string.IsNullOrEmpty(Error))
        {
            yield return null;
        }
        Session.RemoveListener<ItemsRemovedFromCollection>(handleItemsRemovedFromCollection);
        Session.RemoveListener<solnerex.core.collection.messages.incoming.ItemsRemovedFromCollectionById>(handleItemsRemovedFromCollectionById);
    }
  }

} // namespace
