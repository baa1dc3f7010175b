/*
 * Command that resigns a draft entry and waits for the server's PhoenixDraftEnded reply, which is
 * then exposed through Response.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.draft;
using solnerex.core.session;
using phoenix.Draft.messages.incoming;

namespace phoenix.Draft.command
{
    class ResignDraft : Command
    {
        private readonly DraftEntryID _entryId;
        private PhoenixDraftEnded _response;

        public ResignDraft(DraftEntryID entryId)
        {
            _entryId = entryId;
        }

        public PhoenixDraftEnded Response
        {
            get { return _response; }
        }

        protected override IEnumerator execute()
        {
            var session = Finder.FindOrThrow<SessionProvider>();
            // The listener is added before the message is written so the reply cannot arrive
            // unheard; the loop then polls once per frame until it lands.
            session.AddListener<PhoenixDraftEnded>(statusUpdate);
            Finder.FindOrThrow<SessionProvider>().Write(data.draft.messages.Outgoing.ResignDraft(_entryId));
            while (_response == null)
                yield return null;
            session.RemoveListener<PhoenixDraftEnded>(statusUpdate);
        }
        
        private void statusUpdate(PhoenixDraftEnded evt)
        {
            // Takes the first PhoenixDraftEnded heard, whatever its draft, and asks for a fresh
            // draft manifest.
            _response = evt;
            Finder.FindOrThrow<DraftManifest>().Request();
        }
    }
}
