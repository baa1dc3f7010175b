/*
 * At Start, hands the DraftProvider on the same object a WargDraftSource built from that provider
 * and the session.
 */
using solnerex.core.draft;
using solnerex.core;
using solnerex.core.session;
using UnityEngine;

namespace phoenix.events
{
    [RequireComponent(typeof (solnerex.core.draft.DraftProvider))]
    class DraftSource : MonoBehaviour
    {
        private void Start()
        {
            GetComponent<DraftProvider>().SetSource(new WargDraftSource(GetComponent<DraftProvider>(), Finder.FindOrThrow<SessionProvider>()));
        }
    }
}
