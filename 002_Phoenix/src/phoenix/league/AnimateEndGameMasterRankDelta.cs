using System.Collections;
using phoenix.data.basic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using phoenix.enums;
using solnerex.core;
using phoenix.data.league;
using phoenix.leaderboards.commands;
using phoenix.preferences;


namespace phoenix.league
{
   /// <summary>
   /// Counts the master rank label from the rank held at the start of the match to the player's current rank,
   /// triggering the rank up or rank down animation on the way.
   /// </summary>
   internal class AnimateEndGameMasterRankDelta : Subscriber<LeagueModeData>
   {
      [SerializeField]
      private Animator animator;

      [SerializeField]
      private Text rankLabel;

      [Tooltip("How fast the count up/down in rank should happen. 0 is default once per frame")]
      [SerializeField]
      private float waitTimeBetweenRankIncrements;

      private int previousRank;
      private int currentRank;
      private bool wasRankUp;

      [SerializeField]
      private string rankUpParam = "RankUp";

      [SerializeField]
      private string rankDownParam = "RankDown";

      protected override void modelChanged()
      {
         base.modelChanged();
         // Any mode other than Constructed reads the draft rank saved at match start.
         previousRank = model.Mode == PhoenixLeagues.Constructed
            ? Prefs.Instance.MasterConstructedRankAtMatchStart
            : Prefs.Instance.MasterDraftRankAtMatchStart;
         // The label starts at the pre-match rank, so the count can run on from it.
         rankLabel.text = previousRank.ToString();
      }

      public IEnumerator AnimateRankDelta()
      {
         // Steps the rank request by hand and passes its yields up, so Rank can be read once it
         // has finished.
         var getCurrentRank = new GetUserLeagueRank(model.Mode);
         while (getCurrentRank.MoveNext())
         {
            yield return getCurrentRank.Current;
         }
         currentRank = getCurrentRank.Rank;

         if (previousRank != currentRank)
         {
            // A lower number is a better rank: going from 12 to 9 is a rank up.
            if (previousRank > currentRank)
            {
               wasRankUp = true;
               animator.SetBool(rankUpParam, true);
            }
            else
            {
               animator.SetBool(rankDownParam, true);
            }
         }
         else
         {
            // With no change, no animation plays and the label is set straight away.
            rankLabel.text = currentRank.ToString();
         }
      }

      //This is currently called by an event(Event_UpdateRankLabel) on the "tick-down to rank up" rank label animation.
      public void Event_UpdateRankLabel()
      {
         // Counting starts only when the animation event fires, after AnimateRankDelta has stored
         // currentRank.
         StartCoroutine(showIncrementalRankChange());
      }

      /// <summary>
      /// The label already shows previousRank, so the first value shown is one step past it. For
      /// example, from 12 to 9 it shows 11, 10, 9.
      /// </summary>
      private IEnumerator showIncrementalRankChange()
      {
         int displayedRank = previousRank;
         while (displayedRank != currentRank)
         {
            //because we "skipped" a rank during the animation we have to manually take care of it
            //by showing the next rank.
            if (wasRankUp)
            {
               displayedRank--;
            }
            else
            {
               displayedRank++;
            }

            rankLabel.text = displayedRank.ToString();

            //This allows us to support instances when we want waitTimeBetweenRankIncrements to stay at 0
            //so that the loop runs for the absolute minimal amount of time possible.
            if (waitTimeBetweenRankIncrements > 0.0f)
            {
               yield return new WaitForSeconds(waitTimeBetweenRankIncrements);
            }
            else
            {
               yield return null;
            }
         }
      }
   }
}
