/*
 * Opens the refer-a-friend prompt in the logged-in session scope when Event_DisplayPrompt is
 * invoked. When shouldLockExpendPerSession is set, it also drives the Animator's Collapse bool
 * from a flag on the social provider, applying it on Start and on each enable. It sets that flag
 * to true on disable, so later enables show the panel collapsed.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.ui;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using phoenix.UI.prompt.prompts;
using phoenix.projects.phoenix.data.social;

namespace phoenix.social.referral
{
    [RequireComponent(typeof(Animator))]
    class DisplayReferAFriendPromptOnSelect : MonoBehaviour
    {
        [SerializeField]
        private bool shouldLockExpendPerSession;

        private Animator animator;
        private PhoenixSocialProvider socialProvider;

        private const string animatorVar = "Collapse";

        private void Start()
        {
            animator = GetComponent<Animator>();
            socialProvider = Finder.FindOrThrow<PhoenixSocialProvider>();
            SetFriendReferralCollapsedState();
        }

        private void OnEnable()
        {
            SetFriendReferralCollapsedState();
        }

        private void OnDisable()
        {
            if (shouldLockExpendPerSession && animator != null)
            {
                socialProvider.FriendReferralSocialCollapsed = true;
            }
        }

        private void SetFriendReferralCollapsedState()
        {
            // On the first enable this runs before Start, while animator is still null, so the
            // check skips it and Start applies the state instead.
            if (shouldLockExpendPerSession && animator != null)
            {
                animator.SetBool(animatorVar, socialProvider.FriendReferralSocialCollapsed);
            }
        }

        public void Event_DisplayPrompt()
        {
            CommandUtil.Execute(new DisplayPhoenixPrompt(PhoenixModalScope.LoggedInSession, new ReferAFriendPrompt(string.Empty)));
        }
    }
}
