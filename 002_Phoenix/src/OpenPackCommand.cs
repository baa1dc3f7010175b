/*
 * Opens a pack and hands the revealed cards to the open-pack model. It first copies the wallet's
 * value into the model's stone count, then runs an OpenProductCommand to completion by relaying
 * each of its steps. On success it clones each new archetype's composition, tags it revealed or
 * hidden by rarity, and sorts the list before presenting it; on failure it only logs the error.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.commerce;
using solnerex.core.data.composition;
using phoenix.cards;
using phoenix.commerce.data;
using phoenix.commerce.commands;
using phoenix.data.Cards;

public class OpenPackCommand : Command
{
  private readonly ArchetypeID packID;
  private bool startRevealed;

  public OpenPackCommand (
    ArchetypeID packID
  ) {
    this.packID = packID;
  }

  protected override IEnumerator execute() {
    ICurrencyWallet currencyWallet = Finder.
      FindOrThrow<WalletProvider>().
      Get(400391);

    Finder.FindOrThrow<OpenPackModel>().
      SetStoneCount(currencyWallet.GetValue());

    var openCommand = new OpenProductCommand(packID);
    // Stepping the inner command here and yielding each step makes this command wait until the
    // open finishes.
    while (openCommand.MoveNext()) {
      yield return openCommand.Current;
    }

    // Error handling
    if (openCommand.Error != null) {
      Debug.LogError(openCommand.Error);
    } else {
      var archetypes = Finder.FindOrThrow<Archetypes>();

      var itemsRevealed = openCommand.NewArchetypes.
        Select(
          archetypeID => {
            var archetype = archetypes.All[archetypeID];
            var composition = archetype.Composition.Clone();
            var typeData = composition.GetOne<CardTypeData>();
            // Common and Uncommon cards start revealed; every other rarity starts hidden.
            startRevealed = (
              typeData.Rarity == phoenix.enums.Rarities.Common ||
              typeData.Rarity == phoenix.enums.Rarities.Uncommon
              );
            composition.Add(new RevealedComponent(startRevealed));
            return composition;
          }
      ).ToList();

      var r = new System.Random();
      // Higher Rarity enum values come first, and ties get a random key that LINQ computes once
      // per item, so values 2, 0, 2 become the two 2s in random order, then 0.
      itemsRevealed = itemsRevealed.
        OrderByDescending(
          rarity => (int)rarity.GetOne<CardTypeData>().Rarity,
          IntComparer.Comparer
        ).
        ThenBy(
          x => r.Next(),
          IntComparer.Comparer
        ).
        ToList();

      var model = Finder.FindOrThrow<OpenPackModel>();
      model.PresentOpenedItems(itemsRevealed);
    }
  }
}
