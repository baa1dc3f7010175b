/*
 * Declines a friend challenge by calling ChallengeAccepted(false) on the scene's social provider.
 */
using solnerex.core;
using phoenix.projects.phoenix.data.social;

namespace phoenix.data.social
{
	public class RejectFriendChallengeSelectable : UnityEngine.MonoBehaviour
	{
		public void RejectFriendChallenge()
		{
			Finder.FindOrThrow<PhoenixSocialProvider>().ChallengeAccepted(false);
		}
	}
}
