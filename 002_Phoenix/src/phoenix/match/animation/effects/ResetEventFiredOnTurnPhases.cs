/*
 * Each frame, compares the match's current phase with the last phase seen and, when it changes to
 * any phase in the configured list, clears the fire-once flag of the sibling
 * FireEventForChildCardState so it can fire again. cachedPhase starts at the enum's default value.
 */
using System.Collections.Generic;
using phoenix.enums;
using UnityEngine;

namespace phoenix.match.animation.effects {
    [RequireComponent(typeof(FireEventForChildCardState))]
    public class ResetEventFiredOnTurnPhases : MonoBehaviour {

        FireEventForChildCardState eventFire;

        AnimationMatchData match;

        Phases cachedPhase;

        [SerializeField]
        List<Phases> resetOnPhases = new List<Phases>();

        void Start() {
            solnerex.core.Finder.TryFind(out match);
            eventFire = GetComponent<FireEventForChildCardState>();
        }

        void Update() {
            if (match.CurrentPhase != cachedPhase) {
                if (resetOnPhases.Contains(match.CurrentPhase)) {
                    eventFire.ResetFiredState();
                }
                cachedPhase = match.CurrentPhase;
            }
        }
    }
}
