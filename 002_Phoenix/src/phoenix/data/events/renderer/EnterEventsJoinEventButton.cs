/*
 * Drives the button that joins an event with a chosen currency. Each dirty update compares the
 * wallet balance in currencyType with the event's price. For real currency, a price the player
 * cannot afford still counts as valid when the external product suggestion reports itself valid.
 * Validate requires that result and no entry already in progress. Click either starts the avatar
 * choice followed by the game mode command, or logs the shortfall and opens the product
 * suggestion. The version includes the wallet's version, so a change in balance triggers a new
 * check.
 */
using System;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.commerce;
using solnerex.core.ui;
using phoenix.analytics;
using phoenix.avatarChoice.commands;
using phoenix.commerce;
using UnityEngine;


namespace phoenix.data.events.renderer
{
    public sealed class EnterEventsJoinEventButton: VersionedSubscriber<EnterEventsData>, ISelectableValidator
    {
        //---------------------------------------
        // Inspector Public Fields
        //---------------------------------------
        [SerializeField] EnterEventsCostRenderer label;
        [SerializeField] CurrencyTypes currencyType = CurrencyTypes.PhoenixBux;

        WalletProvider walletProvider;
        EventData eventData;
        bool canAffordCost;
        phoenix.commerce.external.GoToExternalProductSuggestion productSuggestion;
        bool isValid = false;

        //---------------------------------------
        // Mono
        //---------------------------------------
        protected override void start()
        {        	
            // A wallet provider must be present, because dirtyUpdate and version read it without a
            // null check.
            Finder.TryFind(out walletProvider);
            eventData = GetComponentInParent<EventData>();
            productSuggestion = Finder.FindOrThrow<phoenix.commerce.external.GoToExternalProductSuggestion>();
        }

        protected override void dirtyUpdate()
        {
            if(productSuggestion == null)
            {
                productSuggestion = Finder.FindOrThrow<phoenix.commerce.external.GoToExternalProductSuggestion>();
            }
            // Without an event model, canAffordCost and isValid keep their previous values, which
            // start as false.
            if(eventData.Model != null)
            {
                int cost = EventPriceUtil.GetPrice(eventData.GameMode, currencyType);
                // For example, a balance of 120 against a price of 100 makes canAffordCost true,
                // and a balance of 80 makes it false.
                canAffordCost = walletProvider.Get((int)currencyType).GetValue() >= cost;
                isValid = canAffordCost;
                // isValid can be true while canAffordCost is false. In that case Click takes the
                // purchase path instead of starting the event.
                if(!isValid && CurrencyTypes.RealCurrency == currencyType && productSuggestion != null)
                {
                    isValid = productSuggestion.CheckIsValid();
                }
                if(label != null)
                {
                    label.SetTextColor(isValid);
                }
            }
        }

        //---------------------------------------
        // ISelectableValidator
        //---------------------------------------
        bool ISelectableValidator.Validate()
        {
            // An entry already in progress blocks selection even when the cost is valid.
            return !model.EnteringEvent && isValid;
        }

        //---------------------------------------
        // Methods
        //---------------------------------------
        public void Click()
        {
            if(!model.EnteringEvent)
            {
                // Set before any command runs, so later clicks and Validate refuse a second entry.
                model.EnteringEvent = true;
                var gameMode = model.GetOne<GameModeData>().Mode; // Just in case GameModeData is changing under the avatarChoice screen
                
                if(canAffordCost)
                {
                    // The chosen currency is stored in a static field on ForgeMode before the game
                    // mode command is built.
                    Draft.forge.ForgeMode.SuperHackedCurrencyToUse = currencyType;
                    var gameModeCommand = eventData.GetStartGameModeCommand(model.QueueType, gameMode);
                    // The avatar choice prompt runs first, and the game mode command runs after it
                    // through Then.
                    CommandUtil.Execute(new PresentPendingAvatarChoice().Then(gameModeCommand));
                }
                else if(!canAffordCost && productSuggestion != null)
                {
                    var buyInMode = model.GetOne<phoenix.events.data.BuyInData>().BuyInMode.Value;
                    // A failure while building or logging the analytics message is only logged and
                    // does not stop the purchase prompt.
                    try
                    {                        
                        string message = string.Format("NotEnoughGems:{0}", buyInMode.ToString());
                        AnalyticsManager.LogSceneChangeMessage(message);
                    }
                    catch(Exception e)
                    {
                        Debug.LogException(e);
                    }
                    model.EnteringEvent = false;   // Reset the button so it can be clicked again after purchase                            
                    // The prompt gets the same price used for the affordability check, plus a
                    // GoToLanding command for the buy-in mode.
                    productSuggestion.ShowExternalProductSuggestion(EventPriceUtil.GetPrice(eventData.GameMode, currencyType), new GoToLanding(buyInMode));
                }
            }
        }

        //---------------------------------------
        // Properties
        //---------------------------------------
        protected override ulong version { get { return base.version + walletProvider.Version; } }
    }
}
