/*
 * Runs a tutorial zoom. ShowZoomTutorial remembers the target entity and holds the ZoomTutorial
 * animator bool true until a mouse command completes. FakeRegenerateHealth later sets that
 * target's Health attribute to its maximum.
 */
using System.Collections;
using System.Collections.Generic;
using phoenix.data.Cards;
using phoenix.eventTriggers.clientActions;
using phoenix.eventTriggers.commands;
using phoenix.attributes;
using solnerex.core.attributes;
using solnerex.core.match;
using phoenix.match.animation;
using UnityEngine;

namespace phoenix.match.area {
  public class TutorialZoom : MonoBehaviour {

    public Transform targetPosition;

    Animator animator;
    EntityComponent target;
    const string ZoomTutorial = "ZoomTutorial";

    void Start() {
      animator = GetComponent<Animator>();
    }

    public IEnumerator ShowZoomTutorial( EntityComponent target ) {
      this.target = target;
      animator.SetBool( ZoomTutorial, true );
      yield return new WaitForMouseCommand();
      animator.SetBool( ZoomTutorial, false );
    }

    public void HideZoomTutorial() {
    }

    public void FakeRegenerateHealth() {

      // Checking in case the tutorial fizzles out and gets stuck in Zoom mode
      if ( target != null ) {
        var unitData = target.GetOne<CardStatsData>();
        // Builds the Health attribute with MaxHealth passed as every value, so the entity shows
        // full health.
        var attribute = new ReadOnlyAttribute<int?>( PhoenixAttributes.Health.Key, unitData.MaxHealth, unitData.MaxHealth,
          unitData.MaxHealth );
        target.ModifyAttribute( attribute );
      } else
      {
        Debug.LogError("Tried to FakeRegenerate Health without an EntityID");
      }
    }
  }
}
