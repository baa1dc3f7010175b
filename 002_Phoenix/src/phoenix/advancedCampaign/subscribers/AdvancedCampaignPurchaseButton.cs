/*
 * Handles buying a campaign product with one currency. dirtyUpdate shows the price and decides
 * affordability from the wallet; real currency also counts as valid when the external product
 * suggestion allows it. The version override adds the wallet version, so balance changes also
 * rerun dirtyUpdate. ConfirmPurchase either sends the player to the product suggestion or opens
 * the confirm dialog. PurchaseCampaign runs a purchase coroutine that, after a response, waits for
 * a MicroCampaignStatus session message before entering the campaign.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.commerce;
using solnerex.core.data;
using solnerex.core.session;
using solnerex.core.ui;
using phoenix.advancedCampaign.command;
using phoenix.advancedCampaign.data;
using phoenix.advancedCampaign.messages;
using phoenix.analytics;
using phoenix.commerce;
using phoenix.commerce.commands;
using phoenix.commerce.external;
using phoenix.UI.globalNav;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.advancedCampaign.subscribers
{
  public class AdvancedCampaignPurchaseButton : VersionedSubscriber<ProductData>, ISelectableValidator
  {
    #region Constants

    /// <summary>
    /// Static, so it is shared by every instance; set false when a purchase starts and true by the
    /// session listener.
    /// </summary>
    private static bool canTransitionIntoCampaign = false;

    #endregion

    #region Memberdata

    [SerializeField]
    [Tooltip("The type of currency purchase represented by this button.")]
    private CurrencyTypes currency = CurrencyTypes.PhoenixStones;

    [SerializeField]
    [Tooltip("The text label that should be updated with the price of the campaign.")]
    private Text purchaseLabel;

    [SerializeField]
    private SubscriptionProvider confirmDialog;

    [SerializeField]
    private Button button;

    private bool canAffordCampaign;

    private bool isValid;

    private WalletProvider walletProvider;

    private GoToExternalProductSuggestion productSuggestion;

    private SessionProvider session;

    #endregion

    #region Framework

    protected override void onEnable()
    {
      base.onEnable();
      this.walletProvider = Finder.FindOrThrow<WalletProvider>();
      this.session = Finder.FindOrThrow<SessionProvider>();
      // Added in onEnable and removed in onDisable, so the listener is attached only while the
      // button is enabled.
      this.session.AddListener<MicroCampaignStatus>(this.allowTransitionIntoCampaign);
    }

    protected override void dirtyUpdate()
    {
      if (this.purchaseLabel != null)
      {
        this.purchaseLabel.text = string.Format("{0}", this.model.Amount(this.currency));
      }

      if (this.productSuggestion == null)
        this.productSuggestion = Finder.FindOrThrow<GoToExternalProductSuggestion>();

      // Example: wallet 40 and price 50 gives false; wallet 50 and price 50 gives true, since the
      // comparison is >=.
      canAffordCampaign = this.walletProvider.Get((int)this.currency).GetValue() >= this.model.Amount(this.currency);
      this.isValid = this.canAffordCampaign;
      if (!this.isValid && this.currency == CurrencyTypes.RealCurrency && this.productSuggestion != null)
      {
        // button is pretty much always valid for RealCurrency, if the external product suggestion allows it
        this.isValid = this.productSuggestion.CheckIsValid();
      }
    }

    protected override void onDisable()
    {
      base.onDisable();
      this.session.RemoveListener<MicroCampaignStatus>(this.allowTransitionIntoCampaign);
    }

    #endregion

    #region Interface

    public void ConfirmPurchase()
    {
      string cbannerName = string.Format("CampaignBuyClick:{0}", Model.ArchetypeID);
      AnalyticsManager.LogSceneChangeMessage(cbannerName);

      // An unaffordable campaign never reaches the confirm dialog; the suggestion gets the full
      // price and a transition back to campaign select.
      if (!canAffordCampaign)
      {
        try
        {
          string nGemsName = string.Format("NotEnoughGems:{0}", Model.ArchetypeID);
          AnalyticsManager.LogSceneChangeMessage(nGemsName);
        }
        catch (System.Exception e)
        {
          UnityEngine.Debug.LogException(e);
        }

        if (this.productSuggestion == null)
          this.productSuggestion = Finder.FindOrThrow<GoToExternalProductSuggestion>();

        this.productSuggestion.ShowExternalProductSuggestion(this.model.Amount(this.currency), new SceneTransition(PhxScenes.CampaignSelect, string.Empty, string.Empty));
      }
      else if (this.confirmDialog != null)
      {
        // Currency data is attached after Data is assigned, added when absent and overwritten
        // otherwise, so repeated opens never add a second CurrencyTypeData.
        this.confirmDialog.Data = this.Data;
        this.confirmDialog.gameObject.SetActive(true);

        CurrencyTypeData currencyTypeData;
        if (!confirmDialog.Data.TryGetOne<CurrencyTypeData>(out currencyTypeData))
        {
          confirmDialog.Data.Add(new CurrencyTypeData(this.currency));
        }
        else
        {
          currencyTypeData.CurrencyType = this.currency;
        }
      }      
    }

    public void PurchaseCampaign()
    {
      string cbannerName = string.Format("CampaignBuyConfirm:{0}", Model.ArchetypeID);
      AnalyticsManager.LogSceneChangeMessage(cbannerName);

      // Disabled first so repeated clicks cannot start a second purchase while the coroutine runs.
      button.interactable = false;

      CommandUtil.Execute(purchaseAndOpenCampaignThenSceneChange());
    }

    private IEnumerator purchaseAndOpenCampaignThenSceneChange()
    {
      // Reset before purchasing so a status message received earlier cannot let the transition
      // skip the wait.
      canTransitionIntoCampaign = false;
      var purchase = new PurchaseAndOpen(this.model.ArchetypeID, this.currency.ToString());
      // Forwards each step of the PurchaseAndOpen enumerator so the purchase runs inside this
      // command.
      while (purchase.MoveNext())
        yield return purchase.Current;

      // A null Response ends the coroutine without entering the campaign.
      if (purchase.Response != null)
      {
        while (!canTransitionIntoCampaign)
        {
          yield return null;
        }

        CommandUtil.Execute(new EnterAdvancedCampaign(this.Model.GetOne<CampaignData>().CampaignID));
      }
    }

    #endregion

    #region Can't yet

    void allowTransitionIntoCampaign()
    {
      canTransitionIntoCampaign = true;
    }

    #endregion

    #region Overrides

    protected override ulong version
    {
      get
      {
        return base.version + this.walletProvider.Version;
      }
    }

    #endregion

    #region Implements ISelectableValidator

    bool ISelectableValidator.Validate()
    {
      return this.isValid;
    }

    #endregion
  }
}
