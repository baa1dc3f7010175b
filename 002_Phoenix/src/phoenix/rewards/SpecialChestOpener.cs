/*
 * Plays the opening of one reward chest and shows what it holds. Open fires the "pressed" and
 * "open" animator triggers, then looks up the ArchetypeObject on the same GameObject in the global
 * Archetypes. Avatar cards are sent to the avatar subscription provider as a one-component data
 * composition. Other cards are sent to the requester as a fresh clone. Last, the spinner matching
 * the currency reward set earlier through SetCurrencyReward is shown. BeginOpening starts Open as
 * a coroutine only while opening is null, and nothing clears it, so each component opens once.
 */
using System;
using phoenix.audio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using phoenix.audio.commands;
using solnerex.core.ids;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.util;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.commerce;
using phoenix.data;
using phoenix.scenes;
using System.Collections;
using System.Linq;
using phoenix.enums;
using phoenix.match;
using phoenix.match.animation;
using phoenix.match.data.player;
using phoenix.UI.widgits;
using phoenix.data.rewards;

namespace phoenix.rewards
{

	internal class SpecialChestOpener : MonoBehaviour
	{

		[SerializeField] private phoenix.data.DeckEditor.render.ArchetypeRequester requester;
		[SerializeField] private SubscriptionProvider avatarSubscriptionProvider;
		[SerializeField] private GameObject avatarObject;
		[SerializeField] private CountdownSpinner gold;
		[SerializeField] private CountdownSpinner gems;
		[SerializeField] private CountdownSpinner stones;
		[SerializeField] private CountdownSpinner forgeTickets;
		[SerializeField] private CountdownSpinner draftTickets;
		[SerializeField] private UnityEngine.UI.Text itemQuantity;
		
		private RewardNode currencyReward;
		private Coroutine opening = null;

		public void BeginOpening()
		{
			if(opening == null)
			{
				opening = StartCoroutine(Open());
			}
		}

		/// <summary>
		/// Every step runs before the single yield break, so the whole opening happens within the
		/// StartCoroutine call.
		/// </summary>
		public IEnumerator Open()
		{
			var animator = GetComponent<Animator>();
			var holder = GetComponent<ArchetypeObject>();

			DismissContextNotification.DismissRewardsToPlayerContextNotification();

			animator.SetTrigger("pressed");
			animator.SetTrigger ("open");

			// Skips the lookup when the held ID prints the same as Guid.Empty.
			if(holder.ID.ToString() != Guid.Empty.ToString())
			{
				var archies = solnerex.core.Finder.FindOrThrow<Archetypes>();

				ArchetypeComponent archetype;
				if(archies.All.TryGetValue(holder.ID, out archetype))
				{
					// A missing attribute gives null, which fails the Avatar test. The avatar path
					// also needs a subscription provider; otherwise a requester, if set, receives
					// the card.
					var cardAttributes = archetype.GetAttribute<CardTypes?>(PhoenixAttributes.CardType);
					if(cardAttributes != null && cardAttributes.Value == CardTypes.Avatar && avatarSubscriptionProvider != null)
					{
						if(avatarObject != null)
						{
							avatarObject.SetActive(true);
						}

						// The avatar provider receives a new composition whose only component is
						// AvatarData for this archetype.
						var avatarComposition = new DataComposition(new DataComponent[0]);
						avatarComposition.Add<AvatarData>(new AvatarData(archetype));
						avatarSubscriptionProvider.Data = avatarComposition;
					}
					else if(requester != null)
					{
						//fresh archetypes on every showing
						requester.Archetype = ((PhoenixArchetype)(object)archetype).FullClone().GetOne<ArchetypeComponent>();
					}
				}
				else
				{
					Debug.LogWarning("We attempted to spawn data for an archetype " + holder.ID + " but we have no data for it! Currently the only reason this should happen is because of the weird decks granted by rewards!");
				}
			}

			processCurrencyReward();
			yield break;
		}

		/// <summary>
		/// Without a currency reward nothing is shown. Currency types not listed in the switch also
		/// show no spinner.
		/// </summary>
		private void processCurrencyReward()
		{
			if(currencyReward == null)
				return;
			switch(currencyReward.Currency)
			{
				case CurrencyTypes.PhoenixBux:
					activateCurrency(gold);
					break;
				case CurrencyTypes.RealCurrency:
					activateCurrency(gems);
					break;
				case CurrencyTypes.PhoenixStones:
					activateCurrency(stones);
					break;
				case CurrencyTypes.PhoenixForgeTicket:
					activateCurrency(forgeTickets);
					break;
				case CurrencyTypes.PhoenixDraftTicket:
					activateCurrency(draftTickets);
					break;
			}
		}

		/// <summary>
		/// The quantity label appears only for more than one item; a Count of 3 shows "x3".
		/// </summary>
		public void SetItemCount(RewardNode node)
		{
			itemQuantity.gameObject.SetActive(node.Count > 1);
			if(node.Count > 1)
			{
				itemQuantity.text = "x" + node.Count;
			}
			else
			{
				itemQuantity.text = string.Empty;
			}
		}

		private void activateCurrency(CountdownSpinner currencyObject)
		{
			currencyObject.gameObject.SetActive(true);
			currencyObject.SetAmount(currencyReward.Count);
		}
			
		public void SetCurrencyReward(RewardNode curReward)
		{
			this.currencyReward = curReward;
		}
	
		/// <summary>
		/// Claims through the RewardItem found on this object or its parents, using the
		/// ClaimedRewards component of that item's model.
		/// </summary>
		public void Claim()
		{
			GetComponentInParent<RewardItem>().Model.GetOne<ClaimedRewards>().ClaimReward();
		}
	}
}
