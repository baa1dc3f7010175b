/*
 * Shows or hides a first-win reward indicator by firing one of two UnityEvents. When shown, it
 * also pushes a countdown to the stored first-win-available time into the SubscriptionProvider.
 * That time is read once from the account attribute at start, and the reward counts as pending
 * while it lies ahead of server time. When a RewardData model is present, the current offer must
 * also be a completed game that carries streak data.
 */
using solnerex.core;
using solnerex.core.account;
using solnerex.core.collection;
using solnerex.core.data.composition;
using solnerex.core.data.providers;
using solnerex.core.session;
using solnerex.core.wargServer;
using phoenix.attributes;
using phoenix.match;
using phoenix.match.notifications;
using phoenix.rewards;
using phoenix.time;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace phoenix.dailyQuests
{
	public class FirstVsWinQuestRenderer : VersionedSubscriber<RewardData>
	{
		[SerializeField] private SubscriptionProvider provider;
		private AsyncWargSession session;

		private WargTime? firstAvailableWinTime = null;
		/// <summary>
		/// True only while a stored time exists and is later than the current server time.
		/// </summary>
		private bool hasWon { get { return firstAvailableWinTime.HasValue && firstAvailableWinTime.Value > session.ServerTimeNow(); } }

		[SerializeField, FormerlySerializedAs("winRewardAvailable")] private UnityEvent hideRewardAvailability = new UnityEvent();
		[SerializeField, FormerlySerializedAs("winRewardReceived")] private UnityEvent showRewardAvailability = new UnityEvent();


		protected override void start()
		{
			base.start();
			session = Finder.FindOrThrow<SessionProvider>().Session;
			firstAvailableWinTime = Finder.FindOrThrow<AccountProvider>()
				.Account.GetAttribute<WargTime?>(PhoenixAttributes.FirstWinAvailableTime).Value;
			// Evaluates once at start, before any model update arrives.
			Event_Update();
		}

		protected override void dirtyUpdate()
		{
			Event_Update();
		}

		public void Event_Update()
		{
			bool relevantCompletion = false;
			if (Model != null)
			{
				PhoenixGameCompleted completion = Model.CurrentOffer as PhoenixGameCompleted;
				if (completion != null)
				{
					relevantCompletion = completion.StreakData != null;
				}
			}

			// Without a model only the timer matters; with one, the offer must also be a
			// streak-bearing completion.
			bool rewardAvailable = Model == null ? hasWon : relevantCompletion && hasWon;

			if (rewardAvailable)
			{
				// A missing time falls back to 0 ms, although reaching this branch requires
				// hasWon, which needs a value.
				provider.Data = new DataComposition(new CountdownTimerData(firstAvailableWinTime.HasValue ? firstAvailableWinTime.Value : WargTime.FromMilliseconds(0), /*promo: */ false));
				showRewardAvailability.Invoke();
			}
			else
			{
				hideRewardAvailability.Invoke();
			}
		}
	}
}
