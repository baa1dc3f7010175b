/*
 * Exposes three session-wide settings read from the options dictionary of the SessionProvider on
 * the same GameObject. The private Model parses them once, on the first property read after the
 * provider reports Initialized, and the parsed copy is cached. A Disconnected event drops the
 * cache, so the next read parses the options of the new session. Every public property goes
 * through assertInitialized, which throws InvalidOperationException until the provider exists and
 * is initialized.
 */
using System;
using System.Collections.Generic;
using solnerex.core.session;
using UnityEngine;

[RequireComponent(typeof(SessionProvider))]
public class SessionOptions : MonoBehaviour
{
	private SessionProvider session;
	private Model model;

	void Awake()
	{
		// RequireComponent guarantees the provider is present, and subscribing here keeps the
		// cache in step with the connection from the start.
		this.session = this.GetComponent<SessionProvider>();
		this.session.AddListener<SessionProvider.Disconnected>(this.handleDisconnected);
	}

	void OnDestroy()
	{
		// Skips unsubscribing when no provider was ever assigned.
		if(session != null)
		{
			this.session.RemoveListener<SessionProvider.Disconnected>(this.handleDisconnected);
		}
	}

	private void handleDisconnected()
	{
		// Clearing the cache makes assertInitialized rebuild Model from the next session's
		// options.
		this.model = null;
	}

	private class Model
	{
		public readonly bool DeckValidationEnabled;
		public readonly TimeSpan LeaderboardBuffer;
		public readonly TimeSpan TimeBetweenThemeDeckGrants;

		private const string deckValidationEnabled = "deckValidationEnabled";
		private const string leaderboardBufferName = "leaderboardBuffer";
		private const string daysBetweenThemeDeckGrants = "daysBetweenThemeDeckGrants";

		private const double defaultLeaderboardBufferTime = 30;

		/// <summary>
		/// Boolean.Parse and Int32.Parse throw on malformed values, so a bad deckValidationEnabled
		/// or daysBetweenThemeDeckGrants entry fails construction. A malformed leaderboardBuffer
		/// entry instead falls back silently to 30 minutes.
		/// </summary>
		public Model(IDictionary<string, string> options)
		{
			string valueString;
			if(options.TryGetValue(Model.deckValidationEnabled, out valueString))
			{
				DeckValidationEnabled = Boolean.Parse(valueString);
			}
			else
			{
				DeckValidationEnabled = false;
			}

			if(options.TryGetValue( Model.daysBetweenThemeDeckGrants, out valueString))
			{
				// The option is a whole number of days, so "7" gives a 7-day TimeSpan.
				this.TimeBetweenThemeDeckGrants = new TimeSpan(Int32.Parse(valueString), 0, 0, 0);
			}
			else
			{
				this.TimeBetweenThemeDeckGrants = new TimeSpan(3, 0, 0, 0);
				Debug.LogWarning("Falling back to default theme deck timespan because we couldn't find session option");
			}
				
			// Sets the default first, so it survives when the key is missing or TryParse fails.
			this.LeaderboardBuffer = TimeSpan.FromMinutes(SessionOptions.Model.defaultLeaderboardBufferTime);

			long bufferInMilliseconds;
			if(options.TryGetValue(Model.leaderboardBufferName, out valueString)
				&& Int64.TryParse(valueString, out bufferInMilliseconds))
			{
				// The option is in milliseconds, so "60000" gives one minute.
				this.LeaderboardBuffer = TimeSpan.FromMilliseconds(bufferInMilliseconds);
			}
		}
	}

	public bool Initialized  
	{ 
		get { return this.session != null && this.session.Initialized; }
		// Initialized is derived from the provider and cannot be assigned; the setter always
		// throws.
		protected set { throw new NotSupportedException(); }
	}

	public bool DeckValidationEnabled
	{
		get
		{
			this.assertInitialized();
			return this.model.DeckValidationEnabled;
		}
	}

	public TimeSpan LeaderboardBuffer
	{
		get
		{
			this.assertInitialized();
			return this.model.LeaderboardBuffer;
		}
	}

	public TimeSpan TimeBetweenThemeDeckGrants
	{
		get
		{
			this.assertInitialized();
			return this.model.TimeBetweenThemeDeckGrants;
		}
	}

	/// <summary>
	/// Guards every property read and also builds the Model lazily, so the options are read only
	/// after the session is initialized.
	/// </summary>
	private void assertInitialized()
	{
		if(!this.Initialized)
		{
			throw new InvalidOperationException();
		}

		if(this.model == null)
		{
			this.model = new Model(this.session.Session.Options);
		}
	}
}
