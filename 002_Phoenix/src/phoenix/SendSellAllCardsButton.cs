/*
 * Button that sells all chosen cards through the sell-all data provider. Each time the sell data
 * changes, it is made interactable only while there are cards to sell and the provider reports a
 * transaction as available.
 */
using solnerex.core;
using solnerex.core.commands;
using phoenix.commerce;
using phoenix.data.DeckEditor.dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix
{
  [RequireComponent(typeof(Button))]
  public sealed class SendSellAllCardsButton : VersionedSubscriber<SellAllCardsData>
  {
    private Button button;
    // this component is rendered by sellall panel which depends on SellAllDataProvider being already created
    private SellAllDataProvider sellAllDataProvider;
    protected override void start()
    {
      base.start();
      button = GetComponent<Button>();
      Finder.FindOrThrow(out sellAllDataProvider);
    }

    public void Event_OnClick()
    {
      sellAllDataProvider.SellAll();
    }

    protected override void dirtyUpdate()
    {
      // Both must hold: an empty sell list or TransactionAvailable being false disables the
      // button.
      button.interactable = model.AnyToSell && sellAllDataProvider.TransactionAvailable;
    }
  }
} // namespace
