/*
 * Keeps the event landing button non-interactable and, at Start, sets the Animator's
 * ProgressLocked flag to true when no async tournaments are active and to false otherwise.
 */
namespace phoenix.tournament
{
    using UnityEngine;
    using UnityEngine.UI;

    using solnerex.core;
    using solnerex.core.asynctournament;

    [RequireComponent(typeof(Button), typeof(Animator))]
    public class EventLandingDisableIfNoEvents : MonoBehaviour
    {
        private void Awake()
        {
            // Nothing in this class sets interactable back to true; only the animator flag depends
            // on the tournament count.
            GetComponent<Button>().interactable = false;
        }

        private void Start()
        {
            AsyncTournamentsProvider tournamentsProvider = Finder.FindOrThrow<AsyncTournamentsProvider>();
            Animator animator = GetComponent<Animator>();

            if (tournamentsProvider.ActiveTournaments.Count > 0)
            {
                animator.SetBool("ProgressLocked", false);
            }
            else
            {
                animator.SetBool("ProgressLocked", true);
            }
        }
    }
}
