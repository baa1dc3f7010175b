/*
 * Serializable containers for combat animation paths: TwoStepAnimation returns a random intro
 * path, a matching outro path and a fixed pickup path, and the direction classes group one
 * provider each for left, right and middle attacks.
 */
using System;

using UnityEngine;

using solnerex.core.events;
using phoenix.match.commands;
using phoenix.match.commands.animation;
using solnerex.core.match.messages;
using solnerex.core.animation.paths;
using System.Collections.Generic;
using solnerex.core.match;


namespace phoenix.match.animation
{
   [Serializable]
   public class TwoStepAnimation : ICombatAnimationProvider
   {
      int random;
      [SerializeField]
      PathAnimator Pickup;
      [SerializeField]
      List<PathAnimator> Intro;
      [SerializeField]
      List<PathAnimator> Outro;

      public PathAnimator GetAnimation(bool intro)
      {
         if (intro)
         {
            // Integer Range excludes the upper bound, so with three intro paths the index is 0, 1
            // or 2; it is kept for the next outro call.
            random = UnityEngine.Random.Range(0, Intro.Count);
         }
         // GetAnimation(true) must run before GetAnimation(false), because the outro is read at
         // the index the intro chose.
         return (intro ? Intro : Outro)[random];
      }

      public PathAnimator GetPickup()
      {
         return Pickup;
      }
   }

   [Serializable]
   public class TwoStepAttackDirectionAnimations
   {
      public TwoStepAnimation Left;
      public TwoStepAnimation Right;
      public TwoStepAnimation Middle;
   }

   [Serializable]
   public class SingleAttackDirectionAnimations
   {
      public SingleStepAnimations Left;
      public SingleStepAnimations Right;
      public SingleStepAnimations Middle;
   }
}
