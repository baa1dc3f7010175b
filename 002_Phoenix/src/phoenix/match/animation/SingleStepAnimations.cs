/*
 * Picks a path for one combat animation step: an intro call draws a random index into the intro
 * list, and the following outro call reuses that index, so the two paths form a matching pair.
 */
using System;
using System.Collections.Generic;
using solnerex.core.animation.paths;
using UnityEngine;

namespace phoenix.match.animation
{
   [Serializable]
   public class SingleStepAnimations : ICombatAnimationProvider
   {
      #region Private Fields

      int random;
      [SerializeField]
      List<PathAnimator> Animations;
      [SerializeField]
      List<PathAnimator> OutAnimations;

      #endregion

      public PathAnimator GetAnimation(bool intro)
      {
         if (intro)
         {
            random = UnityEngine.Random.Range(0, Animations.Count);
         }
         var list = intro ? Animations : OutAnimations;
         // An empty list returns null instead of a path; the outro list is read at the index
         // chosen by the last intro call.
         return list.Count == 0 ? null : list[random];
      }
   }
}
