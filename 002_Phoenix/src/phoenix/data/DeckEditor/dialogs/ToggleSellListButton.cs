/*
 * Per-rarity toggle in the sell-all dialog. Its state follows the data: dirtyUpdate turns it on
 * exactly when the rarity has cards and sets the animator's celebration flag to match. User
 * changes flow the other way, adding the rarity to the provider's sell list or clearing it.
 */
using solnerex.core;
using phoenix.data;
using phoenix.localization;
using phoenix.enums;
using phoenix.commerce;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace phoenix.data.DeckEditor.dialogs
{
  [RequireComponent(typeof(Toggle))]
  public class ToggleSellListButton : VersionedSubscriber<SellAllCardsData>
  {
    #region Inspector Data Members

    [SerializeField]
    private Animator anim;
    // this component is rendered by sellall panel which depends on SellAllDataProvider being already created
    private SellAllDataProvider sellAllDataProvider;

    [SerializeField]
    [FormerlySerializedAs("Rarity")]
    private Rarities rarity = Rarities.Common;
    [SerializeField]
    private string celebrationParam = "DoCelebrate";

    #endregion /Inspector Data Members

    #region Data Members

    /// <summary>
    /// Fetched on every access rather than cached.
    /// </summary>
    private Toggle toggle { get { return GetComponent<Toggle>(); } }

    #endregion /Data Members

    #region Unity Methods

    protected override void start()
    {
      Finder.FindOrThrow(out sellAllDataProvider);
      // Toggle's onValueChanged also fires when dirtyUpdate sets isOn to a new value, so
      // data-driven changes update the sell list as well.
      toggle.onValueChanged.AddListener(setToggleValue);
    }

    #endregion /Unity Methods

    #region Functions

    protected override void dirtyUpdate()
    {
      var canSell = model.CanSell(rarity);

      toggle.isOn = canSell;
      if(anim != null)
      {
        // toggle.isOn was just set to canSell, so the flag equals canSell.
        anim.SetBool(celebrationParam, toggle.isOn && canSell);
      }
    }

    private void setToggleValue(bool toggledOn)
    {
      if(toggledOn)
      {
        sellAllDataProvider.AddSellListRarity(rarity);
      } else
      {
        sellAllDataProvider.ClearSellListRarity(rarity);
      }
    }

    #endregion
  } // class
} // namespace
