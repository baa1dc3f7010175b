/*
 * Requests the player's rank on the leaderboard of one league over the session and waits for the
 * matching reply. execute registers the reply listener, writes the request, polls each frame until
 * handleUserRank marks completion, and then unregisters the listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.data.leaderboards;
using phoenix.league;
using phoenix.leaderboards.messages.outgoing;
using solnerex.core.session;

namespace phoenix.leaderboards.commands
{
   /// <summary>
   /// Retrieve user's rank for a specific league
   /// </summary>
   class GetUserLeagueRank: Command
   {
      /// <summary>
      /// Stays at 0 when the reply holds a null entry for the board.
      /// </summary>
      public int Rank { get; private set; }

      private PhoenixLeagues league;

      /// <summary>
      /// Recomputed on every access. Forge and Gauntlet throw NotImplementedException, and any
      /// other unlisted value throws ArgumentOutOfRangeException.
      /// </summary>
      private string leagueBoardName
      {
         get
         {
            switch (league)
            {
               case PhoenixLeagues.Constructed:
                  return LoadLeaderboardData.BoardNames.RankedLeaderboard.ToString();
               case PhoenixLeagues.Draft:
                  return LoadLeaderboardData.BoardNames.LimitedLeaderboard.ToString();
               case PhoenixLeagues.Forge:
               case PhoenixLeagues.Gauntlet:
                  throw new NotImplementedException(
                     $"GetUserLeagueRank does not yet handle league mode {league}");
               default:
                  throw new ArgumentOutOfRangeException();
            }
         }
      }

      private SessionProvider sessionProvider;
      
      private bool isComplete;

      /// <summary>
      /// Constructor
      /// </summary>
      public GetUserLeagueRank(PhoenixLeagues league)
      {
         this.league = league;
      }

      protected override IEnumerator execute()
      {
         sessionProvider = SessionProvider.Find();
         // The listener is registered before the request is written, so a reply cannot arrive
         // before anything is listening for it.
         sessionProvider.AddListener<LeaderBoardUserRank>(handleUserRank);
         sessionProvider.Write(
            new PhoenixGetUsersRank()
            {
               BoardNames =  new List<string>() { leagueBoardName }
            });

         // There is no timeout. The command keeps waiting until a reply containing this board's
         // entry arrives.
         while (!isComplete)
         {
            yield return null;
         }

         sessionProvider.RemoveListener<LeaderBoardUserRank>(handleUserRank);
      }

      /// <summary>
      /// Retreive the rank from a leaderboard entry (if any is present)
      /// </summary>
      private void handleUserRank(LeaderBoardUserRank msg)
      {
         LeaderBoardEntry entry;

         // A reply without this board is ignored and leaves isComplete false, so the command keeps
         // waiting for a later reply.
         if (!msg.Entries.TryGetValue(leagueBoardName, out entry))
         {
            return;
         }
         
         if (entry != null)
         {
            Rank = entry.Rank;
         }

         // A null entry still completes the request, with Rank left unchanged.
         isComplete = true;
      }
   }
}
