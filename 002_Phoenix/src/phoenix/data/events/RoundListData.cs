/*
 * Versioned list of an event's rounds plus the rewards granted after the last round. It works out
 * which chest rewards apply from how many rounds are complete.
 */
using System;
using System.Collections.Generic;
using solnerex.core.data.composition;
using System.Linq;
using System.Text;
using phoenix.enums;

namespace phoenix.data.events
{
	/// <summary>
	/// Holds an event's round list.
	/// </summary>
	public class RoundListData:VersionedDataComponent
	{
        public readonly VersionedList<DataComposition> Rounds = new VersionedList<DataComposition>();
		public readonly VersionedList<ChestRewardStates> FinalRoundRewards = new VersionedList<ChestRewardStates>();

		/// <summary>
		/// Adds the component's own version to both lists' versions, so a change to either list
		/// changes the reported version.
		/// </summary>
		public override ulong Version { get {
			return base.Version + this.Rounds.Version + this.FinalRoundRewards.Version;
		} }
		
		public override string ToString ()
		{
			var s = new StringBuilder();
			s.AppendLine(base.ToString());
			
			foreach(var round in Rounds)
			{
				var output = "     - No RoundData Found";
				RoundData currentRound;
				if(round.TryGetOne(out currentRound))
				{
					output = string.Format("  - RoundData:{0}", currentRound.RoundState);
				}
				s.AppendLine(output);
			}
			
			return s.ToString();
		}
		
		public IList<ChestRewardStates> GetCurrentRewards()
		{
			var numWonRounds = GetCurrentNumCompletedRounds();
			return GetRewardsForNumWonRounds(numWonRounds);
		}
		
		public IList<ChestRewardStates> GetRewardsForNumWonRounds(int numWonRounds)
		{
			// Once the win count reaches the round count, indexing would run past the list, so the
			// final rewards apply. For example, with 3 rounds, 0 to 2 wins read that round's
			// Rewards and 3 wins read FinalRoundRewards.
			if (numWonRounds >= Rounds.Count)
			{
				return this.FinalRoundRewards;
			}
			
			return Rounds[numWonRounds].GetOne<RoundData>().Rewards;
		}

		public int GetCurrentNumCompletedRounds()
		{
			// Counts Complete rounds wherever they sit in the list, not only a leading run.
			return Rounds.Count(x => x.GetOne<RoundData>().RoundState == OpponentStatus.Complete);
		}
	}
}
