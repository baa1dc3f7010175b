/*
 * Copies the referral link, which is the referral URL from Prefs followed by the account ID, to
 * the clipboard; Start must find the AccountProvider first.
 */
using solnerex.core;
using solnerex.core.account;
using phoenix.preferences;
using UnityEngine;

namespace phoenix.social.components
{
	class FriendReferralCopyLinkToClipboard : MonoBehaviour
	{
		private AccountProvider accountProvider;
		
		// Use this for initialization
		void Start()
		{	
			accountProvider = Finder.FindOrThrow<AccountProvider>();
		}
		
		public void Event_CopyLink()
		{
			Clipboard.SetText(Prefs.Instance.ReferralURL.Get().Get() + accountProvider.Account.AccountID, false);
		}
	}
}
