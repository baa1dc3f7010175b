/*
 * Claims the rewards of one draft entry: execute subscribes to the draft-ended reply, writes the
 * claim message for the stored id, then yields every frame until the reply handler has filled
 * Response, and only then unsubscribes. The handler also calls Request on the draft manifest, so
 * the manifest is requested again as soon as a reply arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.attributes.messages;
using solnerex.core.commands;
using solnerex.core.draft;
using solnerex.core.ids;
using solnerex.core.session;
using phoenix.Draft.messages.incoming;
using phoenix.enums;
using solnerex.core;
using phoenix.Draft;

namespace phoenix
{
    /// <summary>
    /// Issued when the user is claiming draft rewards.
    /// </summary>
	public class ClaimForgeRewards : Command
    {
        private DraftEntryID draftId;
        private SessionProvider session;
        public PhoenixDraftEnded Response { get; private set; }

        public ClaimForgeRewards(DraftEntryID draftId)
        {
            if (draftId == null)
            {
                throw new ArgumentNullException("draftId");
            }

            this.draftId = draftId;
            this.session = SessionProvider.Find();
        }

        protected override IEnumerator execute()
        {
            // Subscribing before the write means a reply that comes back quickly is still caught.
            session.AddListener<PhoenixDraftEnded>(onDraftEnded);
            session.Write(data.draft.messages.Outgoing.ClaimDraftRewards(this.draftId));

            while (Response == null)
            {
                yield return null;
            }

            session.RemoveListener<PhoenixDraftEnded>(onDraftEnded);
        }

        private void onDraftEnded(PhoenixDraftEnded msg)
        {
            Response = msg;
            Finder.FindOrThrow<DraftManifest>().Request();
        }
    }
}
