/*
 * Points this object's SubscriptionProvider at player one's or player two's composition in
 * AnimationMatchData, chosen by IsPlayerOne. Awake fetches the provider before Start assigns its
 * data.
 */
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.match.animation.playmat
{
	public class AvatarSlideinDataController : MonoBehaviour
	{
		private SubscriptionProvider provider;
		private AnimationMatchData match;
		public bool IsPlayerOne;

		private void Awake()
		{
			provider = GetComponent<SubscriptionProvider>();
		}

		private void Start()
		{
			this.match = AnimationMatchData.Find();
			provider.Data = (IsPlayerOne ? match.Entities.Player1.Player.Composition : match.Entities.Player2.Player.Composition);
		}
	}
}
