/*
 * On each model update, fires an animator trigger with a VoidLevel float chosen by the card type
 * of the entity's first or last child. The update is skipped while AnimateReplaying reports a
 * transition, and it acts only when animator layer 0 is in baseState. Card types map to levels
 * through the serialized levels array.
 */
using System;
using System.Linq;
using solnerex.core;
using solnerex.core.match;
using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;

namespace phoenix.match.animation.effects
{
  class AnimateOnChildAdded : VersionedSubscriber<EntityComponent>
  {
    [SerializeField]
    private bool useFirst;
    private AnimateReplaying animateReplaying;
    [SerializeField]
    string triggerName = "Play";
    [SerializeField]
    private bool isReplaySensitive = true;
    [SerializeField]
    private string baseState = "Idle";
    [SerializeField]
    private AnimationLevel[] levels = new AnimationLevel[0];

    [SerializeField]
    private float defaultLevel = .5f;
    [Serializable]
    public class AnimationLevel
    {
      public float Level;
      public CardTypes Name = CardTypes.Avatar;
    }

    protected override void start()
    {
      base.start();
      if( isReplaySensitive )
      {
        // FindOrThrow means that, when replay sensitivity is on, a missing AnimateReplaying fails
        // here at start.
        animateReplaying = Finder.FindOrThrow<AnimateReplaying>();
      }
    }

    protected override void dirtyUpdate()
    {
      // The level stays 0 when there is no child or the child has no CardTypeData; defaultLevel
      // applies only to a card type that has no entry in levels.
      var animationLevel = 0f;
      var lastChild = useFirst ? model.Children.FirstOrDefault() : model.Children.LastOrDefault();
      var animationComponent = GetComponent<Animator>();

      if( isReplaySensitive && animateReplaying != null && animateReplaying.Transitioning() ) {
        return;
      }

      if( animationComponent.GetCurrentAnimatorStateInfo( 0 ).IsName( baseState ) ) {
        if ( lastChild != null ) {
          CardTypeData typeData;

          if (lastChild.TryGetOne( out typeData ) ) {
            // SingleOrDefault throws if two entries in levels share the same card type.
            var animationLevelObject = levels.SingleOrDefault(x => x.Name == typeData.CardType);

            if( animationLevelObject != null )
              animationLevel = animationLevelObject.Level;
            else {
              Debug.LogErrorFormat("No animation level defined for CardType.{0}.", typeData.CardType);
              animationLevel = defaultLevel;
            }
          }
        }

        animationComponent.SetFloat("VoidLevel", animationLevel);
        animationComponent.SetTrigger(triggerName);
      }
    }
  }



}
