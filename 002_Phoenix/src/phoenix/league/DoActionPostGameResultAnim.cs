/*
 * Animation event handler that starts the rank bar animation only when the current match is PvP.
 */
using phoenix.data;
using UnityEngine;

namespace phoenix.league
{
   // ReSharper disable once InconsistentNaming
   public class DoActionPostGameResultAnim : MonoBehaviour
   {
      [SerializeField]
      private AnimateEndGameRankDelta rankDeltaAnimator;

      public void Event_GameResultAnimComplete()
      {
         // FindOrThrow throws when no CurrentMatch is registered.
         if (solnerex.core.Finder.FindOrThrow<CurrentMatch>().IsPVPGame)
            rankDeltaAnimator.AnimateRankDelta();
      }
   }
}
