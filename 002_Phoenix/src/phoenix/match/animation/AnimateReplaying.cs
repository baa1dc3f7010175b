/*
 * Copies the parent ReplayState's Replaying flag into an Animator bool every frame, and reports
 * whether the animator is in a replay intro, an outro, or still in the replaying state after the
 * replay has ended.
 */
using phoenix.match.animation;
using phoenix.match.data;
using UnityEngine;

namespace phoenix.match.animation
{
  [RequireComponent(typeof(Animator))]
  internal class AnimateReplaying : MonoBehaviour
  {
    private int _parameterHash;
    private Animator animator;
    private ReplayState state;

    [SerializeField]
    private string Parameter = "Replaying";

    void Awake()
    {
      animator = GetComponent<Animator>();
      _parameterHash = Animator.StringToHash(Parameter);
    }

    void Update()
    {
      // The parent lookup is cached, and Update does nothing until a ReplayState parent exists.
      state = state ?? GetComponentInParent<ReplayState>();
      if( animator && state ) {
        animator.SetBool( _parameterHash, state.Replaying );
      }
    }

    public bool Transitioning() {
      state = state ?? GetComponentInParent<ReplayState>();
      // Returns true while ReplayingIntro or ReplayingOutro plays, or while the Parameter state is
      // still playing after Replaying has turned false.
      return animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "ReplayingIntro" )
             || animator.GetCurrentAnimatorStateInfo( 0 ).IsName( Parameter ) && !state.Replaying
             || animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "ReplayingOutro" );
    }

  }
}
