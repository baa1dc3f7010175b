using System.Collections;
using solnerex.core;
using solnerex.core.account;
using phoenix.data;
using phoenix.match;
using UnityEngine;

namespace phoenix.totems.triggerComponents
{
    /// <summary>
    /// A component which sets a trigger on a designated animator whenever the local player wins or loses the game or both.
    /// </summary>
    public class TriggerAnimOnGameEnded : MonoBehaviour
    {
        /// <summary>
        /// The animator on which to set the designated trigger.
        /// </summary>
        [SerializeField, Tooltip("The animator on which to set the designated trigger.")]
        private Animator animator;

        /// <summary>
        /// The trigger to set on the animator when the game ends.
        /// </summary>
        [SerializeField, Tooltip("The trigger to set on the animator when the game ends.")]
        private string trigger = string.Empty;

        /// <summary>
        /// Whether to fire the trigger if the local player wins.
        /// </summary>
        [SerializeField, Tooltip("Whether to fire the trigger if the local player wins.")]
        private bool playOnVictory = true;

        /// <summary>
        /// Whether to fire the trigger if the local player loses.
        /// </summary>
        [SerializeField, Tooltip("Whether to fire the trigger if the local player loses.")]
        private bool playOnDefeat = true;

        private void Start()
        {
            // Unity stops the coroutine if this object is disabled or destroyed before the match
            // ends.
            StartCoroutine(this.triggerAnimAfterGameEnds());
        }

        /// <summary>
        /// Polls once per frame until the match's end animation starts, then fires at most once.
        /// </summary>
        private IEnumerator triggerAnimAfterGameEnds()
        {
            CurrentMatch currentMatch = Finder.FindOrThrow<CurrentMatch>();

            while (!currentMatch.EndAnimating)
            {
                yield return null;
            }

            // The local account is looked up only after the wait, when the end message is
            // available.
            AccountID localAccountID = Finder.FindOrThrow<AccountProvider>().Account.AccountID;

            // With both flags true, which is the default, it always fires; with both false it
            // never fires.
            bool shouldTrigger = (this.playOnVictory && currentMatch.EndMsg.DidPlayerWin(localAccountID)) || (this.playOnDefeat && !currentMatch.EndMsg.DidPlayerWin(localAccountID));
            if (shouldTrigger)
            {
                this.animator.SetTrigger(this.trigger);
            }
        }
    }
}
