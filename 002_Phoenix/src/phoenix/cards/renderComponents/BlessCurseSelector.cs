/*
 * Shows exactly one of two display objects for a card: the curse display when its type data has
 * the Cursed subtype, otherwise the bless display.
 */
using phoenix.data.Cards;
using phoenix.enums;
using solnerex.core;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
  public sealed class BlessCurseSelector : VersionedSubscriber<CardTypeData>
  {
    [SerializeField] private GameObject BlessDisplay;

    [SerializeField] private GameObject CurseDisplay;

    protected override void dirtyUpdate()
    {
      var isCursed = model.HasSubtype(Subtypes.Cursed);

      // Both objects are set on every call, so one is always active and the other hidden.
      BlessDisplay.SetActive(!isCursed);
      CurseDisplay.SetActive(isCursed);
    }
  }
}
