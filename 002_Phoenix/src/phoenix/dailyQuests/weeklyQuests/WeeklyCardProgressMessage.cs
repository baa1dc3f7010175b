/*
 * Declares an empty request message and a Unity component that sends it and caches the reply.
 * Request writes GetWeeklyCardProgress to the session. The listener added in Start stores each
 * incoming WeeklyCardProgress, marks the provider initialized and increments Version, so
 * IAsyncData users can see a change. ProgressMade edits the cached message in place without
 * changing Version.
 */
using solnerex.core.data.JSON;
using JsonFx.Json;
using solnerex.core.session;
using UnityEngine;
using solnerex.core;
using solnerex.core.data.@async;

namespace phoenix.dailyQuests.weeklyQuests
{
	[SolnerexJsonMessage(false)]
	public class GetWeeklyCardProgress: NetworkMessageEvent
	{
	}

	public class WeeklyCardProvider : MonoBehaviour, IAsyncData
	{
		private WeeklyCardProgress	weeklyCard;
		private bool 				initialized;
		private ulong 				version;
		public bool 				DisplayEarnedCard;

		public bool Initialized
		{
			get{ return initialized; }
		}
		public ulong Version
		{
			get{ return version; }
		}

		public void Request()
		{
			Finder.FindOrThrow<SessionProvider>().Write(new GetWeeklyCardProgress());
		}

		private void Start()
		{
			Finder.FindOrThrow<SessionProvider>().AddListener<WeeklyCardProgress>(handle);
		}

		private void OnDestroy()
		{
			SessionProvider sessionProvider;
			// TryFind avoids throwing when no SessionProvider can be found during teardown.
			if ( Finder.TryFind( out sessionProvider ) )
			{
				sessionProvider.RemoveListener<WeeklyCardProgress>(handle);
			}
		}

		private void handle( WeeklyCardProgress progress )
		{
			UpdateWeeklyCard( progress);
			initialized = true;
			++version;
		}

		public void UpdateWeeklyCard( WeeklyCardProgress progress )
		{
			weeklyCard = progress;
		}

		public WeeklyCardProgress GetWeeklyCard()
		{
			return weeklyCard;
		}

		/// <summary>
		/// Needs a reply to have arrived already; until then weeklyCard is null and this throws, as
		/// HasWeeklyCard does.
		/// </summary>
		public void ProgressMade( int newCurrent, long newExpires )
		{
			DisplayEarnedCard = true;
			weeklyCard.Earned = newCurrent;
			weeklyCard.ExpiresAt = newExpires;
		}

		public bool HasWeeklyCard()
		{
			return weeklyCard.Active;
		}

		public static WeeklyCardProvider Find()
		{
			return Finder.FindOrThrow<WeeklyCardProvider>();
		}
	}
}
