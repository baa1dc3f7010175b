/*
 * Marks a scene transition in progress while TransitioningTo is not NONE.
 */
using phoenix;
using UnityEngine;

public class TransitionMutex : MonoBehaviour {
  public PhxScenes TransitioningTo;

  public bool Transitioning { get { return TransitioningTo != PhxScenes.NONE; } }
}
