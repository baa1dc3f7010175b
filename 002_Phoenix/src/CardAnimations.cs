using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.animation.paths;
using solnerex.core.data.composition;
using phoenix.data;
using phoenix.animation;
using phoenix.match.animation;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.match;
using UnityEngine;
using phoenix.enums;

/// <summary>
/// Keeps track of the animations for the cards.
/// </summary>
public class CardAnimations : MonoBehaviour 
{
   /// <summary>
   /// Animates card from the bottom of the player's deck to the center of
   /// the table, slightly in front of the other cards.
   /// </summary>
   public PathAnimator PlayerDeckToPresentOne;
   /// <summary>
   /// Moves cards from the player's deck to the mulligan display.
   /// </summary>
   public PathAnimator PlayerDeckToMulligan;
   /// <summary>
   /// Moves cards from player's discard pile to their hand.
   /// </summary>
   public PathAnimator PlayerDiscardToHand;
   /// <summary>
   /// Animates cards from the player's hand to the region slightly behind the
   /// player's avatar. This position is positioned between present one and present two.
   /// </summary>
   public PathAnimator PlayerHandToPresentOne;
   /// <summary>
   /// Animates cards from the player's hand to the position neatly behind the
   /// player's avatar. This position is behind present one.
   /// </summary>
   public PathAnimator PlayerHandToPresentTwo;
   /// <summary>
   /// Moves the cards from the mulligan list back into the player's hand.
   /// </summary>
   public PathAnimator PlayerMulliganToHand;
   /// <summary>
   /// Moves the cards from the mulligan display back into the top of the player's deck.
   /// </summary>
   public PathAnimator PlayerMulliganToDeck;
   /// <summary>
   /// Used to animate cards from the center of the screen (the area between
   /// present one and present two) to slightly behind the player's avatar.
   /// </summary>
   public PathAnimator PlayerPresentOneToHand;
   /// <summary>
   /// Moves cards from present one back to the top of the deck.
   /// </summary>
   public PathAnimator PlayerPresentOneToDeck;
   /// <summary>
   /// Moves cards from present two to the player's discard pile.
   /// </summary>
   public PathAnimator PlayerPresentTwoToDiscard;
   /// <summary>
   /// Moves cards from present two (behind the player's avatar) to the player's
   /// hand.
   /// </summary>
   public PathAnimator PlayerPresentTwoToHand;

   // Animations used for the opponent player.
   #region Opponent Animations
   /// <summary>
   /// Animates cards from the bottom of the deck to the opponent's hand.
   /// </summary>
   public PathAnimator OpponentDeckToHand;
   /// <summary>
   /// Animates cards from opponent's deck to present.
   /// </summary>
   public PathAnimator OpponentDeckToPresentTwo;
   /// <summary>
   /// Moves cards from discard to present. This should be used when an opponent's
   /// card is revealed by a spell, or otherwise transferred from the discard
   /// to the table.
   /// </summary>
   public PathAnimator OpponentDiscardToPresentTwo;
   public PathAnimator OpponentDiscardToPresentOne;
   /// <summary>
   /// Moves cards from the opponent's hand to the top of their deck.
   /// </summary>
   public PathAnimator OpponentHandToDeck;
   public PathAnimator OpponentHandToPresentOne;
   public PathAnimator OpponentHandToPresentTwo;
   public PathAnimator OpponentPresentOneToHand;
   public PathAnimator OpponentPresentOneToDeck;
   public PathAnimator OpponentPresentTwoToDiscard;
   public PathAnimator OpponentPresentTwoToHand;
   #endregion

   /// <summary>
   /// The default animation path.
   /// </summary>
   public PathAnimator DefaultPath;

   /// <summary>
   /// Its LargeThreshold may be replaced in Start by the match's own threshold.
   /// </summary>
   public CardFightAnimations FightAnimations;

   private RendererManager manager;

   #region MonoBehaviour

   /// <summary>
   /// On Start(), finds the renderer manager and applies the current match's alternate
   /// large damage threshold, if it has one.
   /// </summary>
   void Start()
   {
      // Every move creation later relies on the manager found here.
      Finder.TryFind<RendererManager>(out manager);
      var match = Finder.FindOrThrow<phoenix.data.CurrentMatch>();
      // Only a positive threshold overrides; zero or less keeps the one set on FightAnimations.
      if (match.AlternateLargeDamageThreshold > 0)
      {
         FightAnimations.LargeThreshold = match.AlternateLargeDamageThreshold;
      }
   }

   #endregion MonoBehaviour

   #region Move Creation methods

   /// <summary>
   /// Creates and plays a move animation for the entity, and moves the other cards of the old and new parents.
   /// </summary>
   /// <param name="entity">The entity to move.</param>
   /// <param name="oldParent">The parent from which it came.</param>
   /// <param name="newParent">The parent to move to.</param>
   /// <param name="primaryCurve">The path the entity will follow.</param>
   /// <returns>The motion of the entity.</returns>
   public MotionRequester GetMoveAnimation(EntityComponent entity, EntityComponent oldParent, EntityComponent newParent, PathAnimator primaryCurve)
   {
      if (entity == null) { throw new ArgumentNullException(); }
      // Same parents only log; the moves still go ahead.
      if (oldParent == newParent)
      {
         Debug.LogWarning("Parents are the same for entity: " + entity.EntityName);
      }

      var compositions = new List<DataComposition>();
      if (oldParent != null)
      {
         compositions.AddRange(oldParent.Children.Select(x => x.Composition));
      }

      if (newParent != null)
      {
         compositions.AddRange(newParent.Children.Select(x => x.Composition));
      }

      // Get the dictionary of entities and their transforms.
      var configurations = manager.GetCards(96);

      // Do the animation of the single entity.
      var motion = CreateAndPlayMove(entity, null, primaryCurve, configurations);

      // Do the other animations.
      if (oldParent != null) { CreateMovesForChildren(oldParent, entity, configurations); }
      // The moved entity is passed as the exception so its own path motion is not replaced by a
      // plain one.
      if (newParent != null) { CreateMovesForChildren(newParent, entity, configurations); }

      // The siblings' motions are not returned; they are tracked in anims for cleanup.
      return motion;
   }

   /// <summary>
   /// Creates an animation to move an entity along the path specified, but doesn't start it.
   /// </summary>
   /// <param name="entity">The entity to animate.</param>
   /// <param name="sourceOverride">The entity whose starting configuration is used. If null, the entity's own is used.</param>
   /// <param name="path">The path to follow. If null, a simple motion is used.</param>
   /// <param name="initial">The current visibility configurations of the cards.</param>
   /// <returns>The motion of the entity.</returns>
   public MotionRequester CreateMove(DataComposition entity, DataComposition sourceOverride, PathAnimator path, [WillBeMutated] IDictionary<DataComposition, VisibilityConfiguration> initial)
   {
      MotionRequester motion;
      // A new motion is made only when none exists for the entity or the last one has completed or
      // been destroyed; otherwise the running one is returned and path is ignored.
      if (!animations.TryGetValue(entity, out motion) || motion == null || motion.Completed)
      {
         // If the path is not null, make a MotionAnimator.
         if (path != null)
         {
            // Each move gets its own copy of the path object, and the motion component goes on
            // that copy, so destroying it later leaves the shared path untouched.
            PathAnimator instance = UnityEngine.Object.Instantiate(path);
            motion = instance.gameObject.AddComponent<CurveMotion>();
         }
         else
         {
            // Otherwise, make a simple motion animator.
            motion = new GameObject("SimpleMotion", new Type[] { typeof(SimpleMotion) }).GetComponent<MotionRequester>();
         }

         // sourceOverride lets a card start from another entity's position on screen.
         DataComposition startingPosition = sourceOverride ?? entity;
         VisibilityConfiguration startingConfiguration;

         if (initial.TryGetValue(startingPosition, out startingConfiguration))
         {
            motion.Initialize(entity, startingConfiguration.Transform);
            GameObjectUtil.ParentToAndZero(motion, this.transform);

            // anims drives destruction in Update; animations keeps at most one live motion per
            // entity.
            anims.Add(motion);
            animations[entity] = motion;
         }
         else
         {
            Debug.LogError("?");
         }
      }
      else
      {
         Debug.LogWarningFormat("Tried to animate {0}, but it was already being animated!", entity.GetOne<solnerex.core.data.NameData>().Name);
      }

      return motion;
   }

   public MotionRequester CreateAndPlayMove(DataComposition entity, DataComposition sourceOverride, PathAnimator primaryCurve)
   {
      // A fresh snapshot is taken on each call; use the overload taking one to share it across
      // several moves.
      var initial = manager.GetCards(96);
      var motion = CreateMove(entity, sourceOverride, primaryCurve, initial);
      motion.Play();
      return motion;
   }

   public MotionRequester CreateAndPlayMove(DataComposition entity, DataComposition sourceOverride, PathAnimator primaryCurve, [WillBeMutated] IDictionary<DataComposition, VisibilityConfiguration> initial)
   {
      var motion = CreateMove(entity, sourceOverride, primaryCurve, initial);
      motion.Play();
      return motion;
   }

   /// <summary>
   /// Only visible cards that have a configuration are moved, along a simple motion from where they
   /// are.
   /// </summary>
   public void CreateMovesForChildren(EntityComponent entity, EntityComponent except, [WillBeMutated, WillOnlyRead] IDictionary<DataComposition, VisibilityConfiguration> initial)
   {
      foreach (var child in entity.Children)
      {
         if (child != except && 
            initial.ContainsKey(child) && 
            child.IsCard() &&
            initial[child].Show)
         {
            this.CreateAndPlayMove(child, null, null, initial);
         }
      }
   }

   /// <summary>
   /// Gets a dictionary of the successive delays per entity, based on their position in their parent.
   /// Useful for trigger-on-play animations.
   /// </summary>
   public Dictionary<DataComposition, float> GetDelaysByPositionInParent(IEnumerable<EntityComponent> cards, float stagger)
   {
      // Delays go by rank, not raw index: with stagger 0.1 and children at indexes 3, 0 and 5,
      // they get 0.1, 0 and 0.2.
      var sorted = cards.OrderBy((entity) => entity.Parent.Children.IndexOf(entity));
      var delays = new Dictionary<DataComposition, float>();
      int i = 0;
      foreach (var entity in sorted)
      {
         // A repeated composition keeps its first delay but still uses up a slot in the sequence.
         if (!delays.ContainsKey(entity.Composition))
         {
            delays.Add(entity.Composition, i * stagger);
         }
         else
         {
            Debug.LogWarning("The entity.composition key was already in delays!");
         }
         i++;
      }
      return delays;
   }

   #endregion

   #region Update methods
   /// <summary>
   /// Update is called once per frame.
   /// </summary>
   void Update()
   {
      // Objects queued on the previous frame are destroyed now, so a completed motion lives one
      // frame longer before removal.
      while (cleanupQueue.Count > 0)
      {
         var gameObject = cleanupQueue.Dequeue();
         // The object may already have been destroyed elsewhere, which Unity reports as null.
         if(gameObject != null)
         {
            Destroy(gameObject);
         }
      }

      // Backwards so RemoveAt does not skip the next element.
      for (int i = anims.Count - 1; i >= 0; --i)
      {
         var animation = anims[i];
         if (animation.Completed)
         {
            cleanupQueue.Enqueue(animation.gameObject);
            anims.RemoveAt(i);
         }
      }
   }

   #endregion

   readonly List<MotionRequester> anims = new List<MotionRequester>();
   Dictionary<DataComposition, MotionRequester> animations = new Dictionary<DataComposition, MotionRequester>();
   Queue<GameObject> cleanupQueue = new Queue<GameObject>();

   public static CardAnimations Get()
   {
      // Looked up by tag on every call; null when no object has the tag.
      var animationPaths = GameObject.FindGameObjectWithTag("AnimationPaths");
      if (animationPaths != null)
      {
         return animationPaths.GetComponent<CardAnimations>();
      }
      return null;
   }
}
