/*
 * Keeps a DraftProvider in step with the server's drafts. Listeners are added once, in the
 * constructor. Initialize sends GetActiveDrafts once per connection, and only after the session is
 * initialized. ActiveDrafts replaces the whole set and marks the source initialized, and later
 * messages update or remove single drafts. A disconnect empties the provider and clears both
 * flags, so the next Initialize asks again.
 */
using System.Collections.Generic;
using solnerex.core.data.providers;
using solnerex.core.draft.messages.incoming;
using solnerex.core.session;

namespace solnerex.core.draft
{
    /// The player's drafts as the server has them: asked for with GetActiveDrafts once the session is up, then kept by
    /// each draft's new state and end.
    public class WargDraftSource : WargSource, IDraftSource
    {
        readonly DraftProvider provider;
        bool requested;

        public WargDraftSource(DraftProvider provider, SessionProvider sessionProvider) : base(sessionProvider)
        {
            this.provider = provider;
            sessionProvider.AddListener<ActiveDrafts>(handle);
            sessionProvider.AddListener<DraftStateUpdated>(handle);
            sessionProvider.AddListener<DraftEnded>(handle);
            sessionProvider.AddListener<SessionProvider.Disconnected>(handle);
        }

        public bool Initialized { get; private set; }

        public void Request()
        {
            Initialize();
        }

        public override void Initialize()
        {
            // While the session is not yet up, nothing is sent and requested stays false, so a
            // later call can still send the request.
            if (requested || !sessionProvider.Initialized) return;
            requested = true;
            sessionProvider.Write(new Dictionary<string, object> { { "name", "GetActiveDrafts" } });
        }

        void handle(ActiveDrafts msg)
        {
            provider.SetAll(msg.States);
            Initialized = true;
        }

        void handle(DraftStateUpdated msg)
        {
            provider.SetState(msg.InstanceID, msg.State);
        }

        void handle(DraftEnded msg)
        {
            provider.Remove(msg.InstanceID);
        }

        void handle(SessionProvider.Disconnected evt)
        {
            provider.SetAll(new Dictionary<DraftEntryID, serialization.DraftUserState>());
            Initialized = false;
            requested = false;
        }
    }
}
