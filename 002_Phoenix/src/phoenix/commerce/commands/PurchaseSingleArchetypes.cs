/*
 * Transaction request that buys card archetypes. It holds a count and a price per archetype and
 * sends both maps in one purchase message when the base transaction calls sendRequest. On failure
 * it reports the error text from the failure message, and it identifies itself as an archetype
 * purchase.
 */
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.collection.messages.incoming;
using solnerex.core.commerce.messages.incoming;
using solnerex.core.commands;
using solnerex.core.data.composition;
using System.Collections.Generic;
using solnerex.core.localization;
using phoenix.deckeditor.commands;
using phoenix.commerce.messages;
using phoenix.commerce.messages.incoming;
using phoenix.DeckEditor;
using UnityEngine;

namespace phoenix.commerce.commands
{
  internal class PurchaseSingleArchetypes : TransactionRequest<ArchetypesPurchased, ArchetypesPurchaseFailure>
  {
    #region Data Members

    /// <summary>
    /// Number of copies to buy per archetype; the single-archetype constructor fills priceMap with
    /// the same key.
    /// </summary>
    private readonly Dictionary<ArchetypeID, int> archetypes = new Dictionary<ArchetypeID, int>();
    private readonly Dictionary<ArchetypeID, int> priceMap = new Dictionary<ArchetypeID, int>();

    #endregion

    #region Public API

    /// <summary>
    /// Example: archetype A at cost 50 with the default amount gives archetypes {A:1} and priceMap
    /// {A:50}.
    /// </summary>
    public PurchaseSingleArchetypes(ArchetypeID archetypeID, int cost, int amount = 1)
    {
      archetypes.Add(archetypeID, amount);
      priceMap.Add(archetypeID, cost);
    }

    /// <summary>
    /// Copies both maps entry by entry, so later changes to the caller's dictionaries do not alter
    /// the request; the two maps' keys are not checked against each other.
    /// </summary>
    public PurchaseSingleArchetypes(IDictionary<ArchetypeID, int> archetypes, IDictionary<ArchetypeID, int> priceMap) {
      foreach(var entry in archetypes) {
        this.archetypes.Add(entry.Key, entry.Value);
      }

      foreach (var entry in priceMap) {
        this.priceMap.Add(entry.Key, entry.Value);
      }
    }

    protected override void sendRequest()
    {
      // Both maps go out together in one message built by Outgoing.
      Session.Write(Outgoing.PurchaseArchetypes(archetypes, priceMap));
    }

    #endregion

    protected override string getErrorMessage(ArchetypesPurchaseFailure msg)
    {
      return msg.Error;
    }

    protected override TransactionType transactionType
    {
      get { return TransactionType.PurchaseArchetype; }
    }
  }

} // namespace
