/*
 * Abstract base for an event mode's logic: subclasses supply starting, next-match requests,
 * quitting, costs, boss rounds, rewards and status. This base keeps the end-of-mode reward list
 * and looks up the session and game-mode providers once, at construction.
 */
using solnerex.core;
using phoenix.enums;
using solnerex.core.commands;
using solnerex.core.deck;
using phoenix.play.commands;
using System.Collections.Generic;
using phoenix.data.events.UI;
using solnerex.core.products;
using solnerex.core.data.composition;
using solnerex.core.session;

namespace phoenix.data.events
{
	
	/// <summary>
	/// Describes a Mode's logic (start, quit, and match-to-mode transfer)
	/// </summary>
	public abstract class EventModeData:DataComponent {
		
		/// <summary>
		/// Becomes true once any end-of-mode reward is in the list; subclasses fill
		/// endOfModeRewards and may override this check.
		/// </summary>
		public virtual bool HasRewards { get { return endOfModeRewards.Count > 0; } }
		protected IList<RewardDefinition> endOfModeRewards =
			new List<RewardDefinition>();
	
		/// <summary>
		/// Mode has any number of deck select states
		/// </summary>
		public abstract bool ShowDeckSelect { get; }
		
		protected SessionProvider session;
		protected GameModeProvider gameModeProvider;
		
		/// <summary>
		/// Both providers are looked up when a subclass is constructed, so every overridden method
		/// can use them; the result of TryFind is ignored here.
		/// </summary>
		protected EventModeData()
		{
			Finder.TryFind(out session);
			Finder.TryFind (out gameModeProvider);
		}
		
		public abstract Command GetStartGameCommand(GameModes gameMode);
	
		public abstract IList<int> GetBossRounds();
		public abstract IList<int> GetMiniBossRounds();
		
		public abstract IList<ChestRewardStates> GetWinlessRewards();
		public abstract int GetCost(EventButtonMode mode, QueueName queueType);
		
		public abstract StatusData GetEventStatus();

		public abstract MatchRequest GetRequestNextGameCommand(SerializableDeck deck = null);

		public abstract void QuitMode();
		
		public abstract Command ModeQuitCommand();
		
		public abstract IDictionary<int, List<ChestRewardStates>> Rewards { get; }

		public abstract void ClaimRewards();
		
		public abstract void Kill();
	}
}
