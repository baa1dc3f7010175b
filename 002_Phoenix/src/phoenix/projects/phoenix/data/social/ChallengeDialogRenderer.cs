/*
 * Dialog for a pending friend challenge. On enable, it finds the challenging opponent among the
 * social provider's friends and publishes that friend's data to the required SubscriptionProvider.
 * Confirm hides the dialog and reports the answer through ChallengeAccepted.
 */
using phoenix.UI.globalNav;
using phoenix.UI.prompt.commands;
using phoenix.ui;
using UnityEngine;
using UnityEngine.UI;


using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;
using solnerex.core.account;

using phoenix.chat;
using phoenix.chat.data;
using phoenix.data.social;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using solnerex.core.Model;
using solnerex.core.localization;

namespace phoenix.projects.phoenix.data.social
{
    [RequireComponent(typeof(SubscriptionProvider))]
    public class ChallengeDialogRenderer : MonoBehaviour
    {

        private SubscriptionProvider provider;
		private PhoenixSocialProvider socialProvider;

		private void OnEnable()
		{
			socialProvider = Finder.FindOrThrow<PhoenixSocialProvider>();
			provider = GetComponent<SubscriptionProvider>();
			Friend challengedFriend;
	        // If the opponent ID matches no friend, provider.Data keeps its previous value.
	        if (FriendUtil.TryGetFriend(socialProvider.Friends, socialProvider.CurrentChallenge.Reference.OpponentID, out challengedFriend))
	        {
		        // Reuses the friend's existing composition, or wraps the friend in a new one when
		        // it has none.
		        provider.Data = (challengedFriend.Composition ?? new DataComposition(challengedFriend));
	        }
		}


		public void Confirm(bool accepted)
		{
			if (accepted)
			{
				this.gameObject.SetActive(false);
				EndorseSceneTransition transitionValidator = new EndorseSceneTransition();
				// Acceptance is sent as true only through the validator's ThenMaybe branch. The
				// OrElse branch sends false, so an accept can still end as a decline.
				CommandUtil.Execute(transitionValidator.Validate(a => a.Status()).ThenMaybe(() => socialProvider.ChallengeAccepted(true)).OrElse(() => socialProvider.ChallengeAccepted(false)));
			}
			else
			{
				// A decline is reported at once, with no validation step.
				socialProvider.ChallengeAccepted(false);
				this.gameObject.SetActive(false);
			}
		}
    }
}
