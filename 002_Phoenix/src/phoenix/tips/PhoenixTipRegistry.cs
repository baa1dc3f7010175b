/*
 * Maps tip trigger names to factories that build a new resolver on each call, exposed through
 * Generators. Most resolvers here decide Met by one check: a deck edit context holding a new deck,
 * a trigger name the TipProvider has recorded as raised, or a league tier past placement. The
 * view_card key has no matching constant.
 */
using System;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.tips;
using solnerex.core.tips.behaviours;
using solnerex.core.tips.resolvers;
using phoenix.command;
using phoenix.data;
using phoenix.data.league;
using phoenix.DeckEditor;
using phoenix.enums;

namespace phoenix.tips
{
	public class PhoenixTipRegistry : ITipRegistry
	{
		/// <summary>
		/// Maps to a resolver whose Met is always false, so its condition is never met.
		/// </summary>
		public const string Player_Will_Never_Trigger = "none";

		public const string Player_Opens_A_New_Deck = "player_opens_a_new_deck";

		public const string Player_Full_Zooms_A_Card = "player_full-zooms_a_card";

		public const string Player_Turns_On_Crafting = "player_turns_on_crafting";

		public const string Player_Begins_A_Forge = "player_begins_a_forge";

		public const string Player_Begins_A_Draft = "player_begins_a_draft";

		/// <summary>
		/// The constant's name and its string differ; the registry key is the string.
		/// </summary>
		public const string Player_Ranks_Up = "player_reaches_silver_league_for_the_first_time";

		public const string Player_Sees_Deck = "player_sees_deck";

		/// <summary>
		/// A duplicate name would make Dictionary.Add throw in the constructor.
		/// </summary>
		private readonly Dictionary<string, Func<ITipResolver>> generators = new Dictionary<string, Func<ITipResolver>>();

		public PhoenixTipRegistry()
		{
			this.generators.Add("none", () => new PhoenixTipRegistry.PlayerWillNeverTrigger());
			this.generators.Add("player_opens_a_new_deck", () => new PhoenixTipRegistry.PlayerOpensANewDeck());
			this.generators.Add("player_turns_on_crafting", () => new PhoenixTipRegistry.PlayerTurnsOnCrafting());
			this.generators.Add("player_full-zooms_a_card", () => new PhoenixTipRegistry.PlayerFullZoomsACard());
			this.generators.Add("player_begins_a_forge", () => new PhoenixTipRegistry.PlayerBeginsAForge());
			this.generators.Add("player_begins_a_draft", () => new PhoenixTipRegistry.PlayerBeginsADraft());
			this.generators.Add("player_reaches_silver_league_for_the_first_time", () => new PhoenixTipRegistry.PlayerRanksUp());
			this.generators.Add("view_card", () => new ViewCardResolver());
			this.generators.Add("player_sees_deck", () => new SeesDeckResolver());
		}

		public IDictionary<string, Func<ITipResolver>> Generators
		{
			get
			{
				// Returns the live dictionary, so callers can add or replace generators on this
				// registry.
				return this.generators;
			}
		}

		private class PlayerWillNeverTrigger : BasicTipResolver
		{
			public override bool Met()
			{
				return false;
			}
		}

		private class PlayerOpensANewDeck : BasicTipResolver
		{
			public override bool Met()
			{
				DeckEditContext contextObjectByComponent = ContextObjectUtil.GetContextObjectByComponent<DeckEditContext>("DeckEditContext");
				return contextObjectByComponent != null && contextObjectByComponent.IsNewDeck;
			}
		}

		/// <summary>
		/// Met once the TipProvider's raised names contain this trigger's own name; the full-zoom,
		/// forge and draft resolvers do the same. Finder throws if no TipProvider exists.
		/// </summary>
		private class PlayerTurnsOnCrafting : BasicTipResolver
		{
			public override bool Met()
			{
				TipProvider tipProvider = Finder.FindOrThrow<TipProvider>();
				return tipProvider.NamedTipsRaised.Contains("player_turns_on_crafting");
			}
		}

		private class PlayerFullZoomsACard : BasicTipResolver
		{
			public override bool Met()
			{
				TipProvider tipProvider = Finder.FindOrThrow<TipProvider>();
				return tipProvider.NamedTipsRaised.Contains("player_full-zooms_a_card");
			}
		}

		private class PlayerBeginsAForge : BasicTipResolver
		{
			public override bool Met()
			{
				TipProvider tipProvider = Finder.FindOrThrow<TipProvider>();
				return tipProvider.NamedTipsRaised.Contains("player_begins_a_forge");
			}
		}

		private class PlayerBeginsADraft : BasicTipResolver
		{
			public override bool Met()
			{
				TipProvider tipProvider = Finder.FindOrThrow<TipProvider>();
				return tipProvider.NamedTipsRaised.Contains("player_begins_a_draft");
			}
		}

		private class PlayerRanksUp : BasicTipResolver
		{
			public override bool Met()
			{
				LeagueProvider leagueProvider = Finder.FindOrThrow<LeagueProvider>();
				LeagueTier constructedLeague = leagueProvider.ConstructedLeague;
				LeagueTier draftLeague = leagueProvider.DraftLeague;
				// Met if either league is above zero and not InPlacement; a constructed league in
				// placement and a draft league at zero gives false.
				return ((int)constructedLeague.League > 0 && constructedLeague.League != League.InPlacement) || ((int)draftLeague.League > 0 && draftLeague.League != League.InPlacement);
			}
		}
	}
}
