/*
 * Handles the PvP traditional draft, reusing ForgeMode with the mode key switched to
 * PhoenixPvPDraft, so prices, rewards and the start request use that product. It has no mini-boss
 * rounds. Next-game requests carry a deck.
 */
using System.Collections.Generic;

using solnerex.core;
using solnerex.core.deck;
using solnerex.core.products;

using phoenix.data;
using phoenix.data.draft.forge;
using phoenix.Draft;
using phoenix.Draft.forge;
using phoenix.Draft.traditional;
using phoenix.play.commands;

namespace phoenix.data.draft.forge
{
	public class DraftMode : ForgeMode
	{
		private readonly List<int> miniBossRounds = new List<int>();

		public DraftMode(DraftManifest manifest, DraftEventState state) : base(manifest, state)
		{}

		public override IList<int> GetMiniBossRounds() { return miniBossRounds; }

		protected override phoenix.enums.DraftModes getGameMode()
		{
			return phoenix.enums.DraftModes.PhoenixPvPDraft;
		}

		public override MatchRequest GetRequestNextGameCommand(SerializableDeck deck = null)
		{
			// Without a passed deck, the player deck in the subscribed event avatar data is
			// serialized instead; Finder throws if no EventData is registered.
			if(deck == null)
			{
				UnityEngine.Debug.LogWarning("Resorting to subscribed deck.");
				var so = Finder.FindOrThrow<phoenix.data.events.EventData>().GetComponent<SubscriptionProvider>();
				var data = so.Data.GetOne<EventAvatarData>();
				deck = data.PlayerDeck.ToSerializableDeck();
			}
			return new RequestDraftGame(EventData.DraftId, deck);
		}
	}
}
