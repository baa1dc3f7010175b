namespace phoenix.tournament
{
    using UnityEngine;

    /// <summary>
    /// Responsible for kicking off the buy in display animations.
    /// </summary>
    public class DisplayTournamentBuyinOnEnable : MonoBehaviour
    {
        [SerializeField]
        private UpdateTournamentBuyInDataFromSelected handleDisplayedTournamentData = null;

        [SerializeField]
        private Animator buyInAnimator = null;

        [SerializeField]
        private SubscriptionProvider tournamentProvider = null;

        private const string ANIMATOR_ON = "On";

        /// <summary>
        /// On first enable this hands the provider to the buy-in data handler instead of animating;
        /// once it reports Initialized, each later enable only sets the On flag.
        /// </summary>
        void OnEnable()
        {
            // Short-circut here, because we want to animate immediately for subsequent runs.
            if (handleDisplayedTournamentData.Initialized)
                buyInAnimator.SetBool(ANIMATOR_ON, true);
            else
                handleDisplayedTournamentData.Initialize(tournamentProvider);
        }
    }
}
