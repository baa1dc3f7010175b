/*
 * Asks the session for the current user's rank on the limited and ranked leaderboards and waits
 * for the reply. execute registers handleUserRank, writes the request and yields every frame until
 * the handler sets Complete, then unregisters. The handler builds one league-status composition
 * per league, named with the user's screen name and keyed by the league name. UserRank exposes
 * these compositions.
 */
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.asynctournament;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.data.leaderboards;
using solnerex.core.session;
using phoenix.data.league;
using phoenix.data.league.messages;
using phoenix.data.social;
using phoenix.enums;
using phoenix.leaderboards.composition;
using phoenix.leaderboards.messages.outgoing;

namespace phoenix.leaderboards.commands {
	public class GetCurrentUserRank : Command {
		private bool Complete;
		private SessionProvider session;
		private readonly Dictionary<string, DataComposition> userRank = new Dictionary<string, DataComposition>();
		/// <summary>
		/// Maps each league to the board whose entry feeds it: Draft to the limited board,
		/// Constructed to the ranked board.
		/// </summary>
		private Dictionary<PhoenixLeagues, LoadLeaderboardData.BoardNames> modes = new Dictionary<PhoenixLeagues, LoadLeaderboardData.BoardNames>(PhoenixLeaguesComparer.Default) {
			{PhoenixLeagues.Draft, LoadLeaderboardData.BoardNames.LimitedLeaderboard},
			{PhoenixLeagues.Constructed, LoadLeaderboardData.BoardNames.RankedLeaderboard},
		};
		
		public IDictionary<string, DataComposition> UserRank {
			get{ return userRank;}
		}

		protected override System.Collections.IEnumerator execute() {
			session = SessionProvider.Find();
			
			// The listener is added before the request is written, so the reply has a handler when
			// it arrives.
			session.AddListener<LeaderBoardUserRank>(handleUserRank);
			session.Write(new PhoenixGetUsersRank() { BoardNames = new List<string>() { LoadLeaderboardData.BoardNames.LimitedLeaderboard.ToString(), LoadLeaderboardData.BoardNames.RankedLeaderboard.ToString() } });

			while(!Complete) {
				yield return null;
			}
			session.RemoveListener<LeaderBoardUserRank>(handleUserRank);
		}
		
		private void handleUserRank(LeaderBoardUserRank msg) {
			var leagueProvider = Finder.FindOrThrow<LeagueProvider>();
			string userName = Finder.FindOrThrow<AccountProvider>().Account.GetOne<ScreenNameData>().ScreenName;

			foreach(var mode in modes.Keys) {

				LeaderBoardEntry entry = msg.Entries[modes[mode].ToString()];
					// A null entry is replaced by one with score 0 and rank -1.
					if(entry == null) {
						entry = new LeaderBoardEntry {
							Score = 0,
							Rank = -1,
						};
					}
					LeagueInfo info = mode == PhoenixLeagues.Draft ? leagueProvider.Draft : leagueProvider.Constructed;
					var component = LeagueStatusDataFactory.Get(null, info, mode, new LeaderboardRankData(entry.Rank));
				component.GetOne<BasicName>().SetName(userName);
					// The keys are league names such as Draft and Constructed, and Add throws if a
					// key is already present.
					userRank.Add(mode.ToString(), component);
			}
			Complete = true;
		}
	}
}
