/*
 * Provides the event-mode behaviour for the PvE forge: prices, start and next-game requests,
 * reward tables, and the claim and resign command chains. Every mode-dependent lookup goes through
 * getGameMode, so a subclass that overrides it changes pricing, rewards and the start request
 * together. The constructor stores the manifest and event and then calls update once. update
 * copies the event's current state into statusData, queues the first chest while rewards are being
 * claimed, and copies the win/loss record while playing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.draft.serialization;
using solnerex.core.localization;
using solnerex.core.products;
using solnerex.core.session;

using phoenix.commerce;
using phoenix.data;
using phoenix.data.draft;
using phoenix.data.draft.forge;
using phoenix.data.draft.messages;
using phoenix.data.events;
using phoenix.data.events.UI;
using phoenix.data.rewards;
using phoenix.data.survival;
using phoenix.deckeditor.data;
using phoenix.enums;
using phoenix.Draft.command;
using phoenix.league.commands;
using phoenix.play.commands;
using phoenix.rewards.commands;
using phoenix.UI.MOZ;

using UnityEngine;
using System;

namespace phoenix.Draft.forge
{
	public class ForgeMode : EventModeData 
	{
		/// <summary>
		/// GetStartGameCommand turns this value into a name with Enum.GetName, which returns null
		/// when the value matches no named CurrencyTypes member; that null is then passed on as the
		/// currency name.
		/// </summary>
		public static CurrencyTypes SuperHackedCurrencyToUse = (CurrencyTypes)(-1);

		protected ForgeStatusData statusData = new ForgeStatusData();

		private readonly DraftManifest _manifest;
		protected readonly DraftEvent EventData;
		private readonly DraftEventData draftData = new DraftEventData();
		private readonly List<int> bossRounds = new List<int>();
		/// <summary>
		/// Round 7 is the only mini-boss round here; DraftMode replaces this with an empty list.
		/// </summary>
		private readonly List<int> miniBossRounds = new List<int>(){7};
		private Command claimCommand;

		public ForgeMode(DraftManifest manifest, DraftEvent eventData) 
		{
			_manifest = manifest;
			EventData = eventData;
			// update runs only here, so statusData and draftData reflect the event state at
			// construction time.
			update();
		}

		private DraftModes Mode 
		{
			get {return getGameMode();}
		}

		public override int GetCost(EventButtonMode mode, QueueName queueType) 
		{
			var draftProduct = _manifest.GetProductForMode(getGameMode());
			var productData = Finder.FindOrThrow<Archetypes>().All[draftProduct].GetOne<ProductData>();
			
			// Any mode other than PhoenixBux is charged the real-currency price.
			return mode == EventButtonMode.PhoenixBux ? productData.PhoenixBuxPrice : productData.RealCurrencyPrice;
		}

		public override Command GetStartGameCommand(GameModes gameMode)
		{
			var draftMode = getGameMode();
			var currencyType = Enum.GetName(typeof(CurrencyTypes), SuperHackedCurrencyToUse);
			
			return new RequestForgeMode(_manifest.GetProductForMode(draftMode), currencyType, gameMode);
		}

		public override IList<int> GetBossRounds() {return bossRounds;}

		public override IList<int> GetMiniBossRounds() { return miniBossRounds; }

		/// <summary>
		/// Looks up key 0 of the mode's reward table; if that key is missing, the dictionary
		/// indexer throws KeyNotFoundException.
		/// </summary>
		public override IList<ChestRewardStates> GetWinlessRewards() { return _manifest.GetRewardsForMode(getGameMode())[0]; }

		public override StatusData GetEventStatus() 
		{
			// Empties the inherited endOfModeRewards list before the status is returned, including
			// any chest that update added.
			endOfModeRewards.Clear();
			return statusData;
		}
		
		public override MatchRequest GetRequestNextGameCommand(SerializableDeck deck = null)
		{
			return new RequestForgeGame(EventData.DraftId);
		}

		public override void QuitMode()
		{
			quitGameMode().Execute();
		}

		public override void ClaimRewards()
		{
			// A claim that is still running blocks a second one; once the earlier command has
			// completed, a new claim is allowed.
			if(claimCommand != null && !claimCommand.Completed)
			{
				Debug.LogWarning("Trying to claim forge rewards more than once.");
				return; // Prevent Twice Claiming
			}
			// Claims the rewards, waits for them, and presents them only if any came back. It then
			// shows any league rank-up and any other pending rewards before returning to the
			// landing screen.
			claimCommand = new ClaimForgeRewards(EventData.DraftId)
				.Then(claim => new WaitForRewards(claim.Response).ThenMaybe(wait => new PresentRewardsToPlayer(wait.Rewards)))
					.Then(new PresentAnyPendingLeagueRankUpToPlayer())
					.Then(new PresentAllPendingRewardsToPlayer())
					.Then(new GoToLanding()).AsCommand();
			claimCommand.Execute();
		}

		public override bool ShowDeckSelect {get{return false;}}

		/// <summary>
		/// Same shape as the claim chain but starts with a resignation and skips the league rank-up
		/// step; QuitMode runs it through Execute.
		/// </summary>
		private IEnumerator quitGameMode()
		{
			return new ResignDraft(EventData.DraftId)
				.Then(resign => new WaitForRewards(resign.Response).ThenMaybe(wait => new PresentRewardsToPlayer(wait.Rewards)))
					.Then(new PresentAllPendingRewardsToPlayer())
					.Then(new GoToLanding());
		}

		/// <summary>
		/// The mode key used for prices, rewards and the start request; DraftMode overrides it with
		/// PhoenixPvPDraft.
		/// </summary>
		protected virtual DraftModes getGameMode()
		{
			return DraftModes.PhoenixPvEForge;
		}

		private void update()
		{
			statusData.State = EventData.CurrentState;
			if(EventData.CurrentState != null)
			{
				// ClaimingRewards and Playing are tested separately; any other sub-state leaves
				// the rewards and the record untouched.
				if(EventData.CurrentState.CurrentSubState is ClaimingRewards)
				{
					var state = (ClaimingRewards)EventData.CurrentState.CurrentSubState;
					if(state.Rewards.Any())
					{
						var chest = (PhoenixChestReward)state.Rewards.First();
						endOfModeRewards.Add(chest);
					}
				}
				if(EventData.CurrentState.CurrentSubState is Playing)
				{
					var playing = (Playing)EventData.CurrentState.CurrentSubState;
					draftData.Wins.Value = playing.Record.Wins;
					draftData.Losses.Value = playing.Record.Losses;
				}
			}
		}

		public override IDictionary<int, List<ChestRewardStates>> Rewards
		{
			// Looks up the manifest through Finder on every read rather than using the instance
			// passed to the constructor.
			get { return Finder.FindOrThrow<DraftManifest>().GetRewardsForMode(getGameMode()); }
		}

		public override void Kill() { }

		public override Command ModeQuitCommand()
		{
			// Returns the bare resignation, without the reward presentation and navigation that
			// QuitMode chains after it.
			return new ResignDraft(EventData.DraftId);
		}
	}
}
