/*
 * Drives one buy or sell button for a card from a PendingCommerceData model, re-run by
 * VersionedSubscriber whenever the model's version changes. Each refresh writes the signed price
 * text, enables the button by CanBuy or CanSell, and sets the tooltip to the matching can't-reason
 * when disabled. A NotSupportedException from any of these model calls hides the serialized
 * disableObjects, or the whole GameObject when none are set. BuyOrSell forwards a click to the
 * model's Buy or Sell.
 */
using solnerex.core;
using solnerex.core.audio;
using solnerex.core.session;
using phoenix.commerce;
using phoenix.context;
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.ui.ugui.tooltips;

namespace phoenix.DeckEditor.composition.renderer
{
	sealed class SingleCommerceButton : 
        VersionedSubscriber<PendingCommerceData>
	{
		/// <summary>
		/// Chosen per instance in the inspector; it decides the price sign, the interactable check,
		/// the tooltip reason and the click action.
		/// </summary>
		enum Operation
		{
			BuyButton,
			SellButton
		}

		[SerializeField]
		private Button button = null;
		[SerializeField]
		private Text price = null;
		[SerializeField]
		private Operation operation = Operation.BuyButton;
	    [SerializeField]
	    private GameObject[] disableObjects = null;

		/// <summary>
		/// The price text is written before the interactable check, so a throw from either model
		/// call lands in the catch below.
		/// </summary>
		protected override void dirtyUpdate()
		{
		    try
		    {
		        updatePrice();
		        // The interactable value is reused below to choose between a reason tooltip and an
		        // empty one.
		        var interactable = operation == Operation.BuyButton ? model.CanBuy() : model.CanSell();
		        button.interactable = interactable;

		        StringTooltipSource tooltipSource = button.gameObject.GetComponent<StringTooltipSource>();
		        if (!interactable)
		        {
		            tooltipSource.TooltipString = (string) (operation == Operation.BuyButton
		                ? model.CommerceData.CantBuyReason
		                : model.CommerceData.CantSellReason);
		        }
		        else
		        {
		            tooltipSource.TooltipString = string.Empty;
		        }

		        // The success path turns the disableObjects back on, so a button hidden by an
		        // earlier failed refresh reappears once pricing works again.
		        if (disableObjects != null)
		        {
		            foreach (GameObject disObject in disableObjects)
		        {
		            if (disObject == null)
		            {
		                Debug.LogError(this + ": disableObjects has a missing serialized object", gameObject);
		                continue;
		            }
		            disObject.SetActive(true);
		        }
		        }
            }
		    catch (System.NotSupportedException )
		    {
		        if (disableObjects != null)
		        {
		            foreach (GameObject disObject in disableObjects)
		            {
		                if (disObject == null)
		                {
		                    Debug.LogError(this + ": disableObjects has a missing serialized object", gameObject);
		                    continue;
		                }
		                disObject.SetActive(false);
		            }
		        }
		        else
		        {
		            gameObject.SetActive(false);
		        }
		    }
		}

		private void updatePrice()
		{
            // Returns without touching the text while no model is bound.
            if (model == null)
            {
                return;
            }

		    // Buy text carries a minus sign and sell text a plus sign. With a pending sale
		    // (PendingDelta below zero) the buy button shows SellPrice(true), for example "-50"
		    // when that price is 50; with a pending purchase the sell button shows BuyPrice.
		    if (operation == Operation.BuyButton)
		    {
		        if (model.PendingDelta < 0)
		            price.text = $"-{model.SellPrice(true)}";
		        else
		            price.text = $"-{model.BuyPrice()}";
		    }
		    else
		    {
		        if (model.PendingDelta > 0)
		            price.text = $"+{model.BuyPrice()}";
		        else
		            price.text = $"+{model.SellPrice(false)}";
		    }
		}

		/// <summary>
		/// Dispatches on the serialized operation; any other enum value does nothing.
		/// </summary>
		public void BuyOrSell()
		{
			switch (operation)
			{
				case Operation.BuyButton:
                    model.Buy();
					break;
				case Operation.SellButton:
                    model.Sell();
					break;
			}
		}
	}
}
