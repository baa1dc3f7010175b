/*
 * Raises a scene-configured UnityEvent each time the session reports a MatchRequested message. The
 * session provider is looked up once on first use and then cached. The listener is registered on
 * enable and removed on disable, so events only fire while the component is enabled.
 */
using solnerex.core;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.session;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.UI
{
	public class EventOnMatchRequested : MonoBehaviour
	{
		private SessionProvider _sessionProvider;

		[SerializeField]
		private UnityEvent onMatchRequested = new UnityEvent();

		/// <summary>
		/// Looked up lazily so the search happens only when OnEnable first needs it, and later
		/// calls reuse the cached reference.
		/// </summary>
		private SessionProvider sessionProvider
		{
			get
			{
				return this._sessionProvider ?? (this._sessionProvider = Finder.FindOrThrow<SessionProvider>());
			}
		}

		private void OnEnable()
		{
			this.sessionProvider.AddListener<MatchRequested>(this.handler);
		}

		/// <summary>
		/// Must remove the same handler that OnEnable added, or a disabled or destroyed component
		/// would keep receiving MatchRequested callbacks.
		/// </summary>
		private void OnDisable()
		{
			this.sessionProvider.RemoveListener<MatchRequested>(this.handler);
		}

		private void handler()
		{
			this.onMatchRequested.Invoke();
		}
	}
}
