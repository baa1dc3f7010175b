/*
 * Buys and opens a forge product, waits for the next draft state update, and moves to the draft
 * screen for the given mode when that update is in the Picking substate; any other substate throws
 * with its type name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.collection.messages.incoming;
using solnerex.core.commands;
using solnerex.core.draft.messages.incoming;
using solnerex.core.ids;
using solnerex.core.session;
using phoenix.commerce.commands;
using phoenix.data.draft.forge;
using phoenix.Draft.command;
using phoenix.enums;

namespace phoenix.data.draft.forge
{
    public class RequestForgeMode : Command
    {
        private bool loaded = false;
        private DraftStateUpdated updateMessage;
        private ArchetypeID productId;
        private readonly string purchaseType;
        private readonly GameModes mode;

        public RequestForgeMode(ArchetypeID productId, string purchaseType, GameModes mode)
        {
            this.productId = productId;
            this.purchaseType = purchaseType;
            this.mode = mode;
        }

        protected override IEnumerator execute()
        {
            var session = solnerex.core.Finder.FindOrThrow<SessionProvider>();
            // Listening starts before the purchase runs, so a state update sent during it is still
            // caught.
            session.AddListener<DraftStateUpdated>(handleStatus);
            yield return CommandUtil.Execute(new PurchaseAndOpen(productId, purchaseType));

            // Yields every frame until handleStatus has stored an update; if none ever arrives,
            // the command keeps waiting.
            while (!loaded)
            {
                yield return null;
            }

            session.RemoveListener<DraftStateUpdated>(handleStatus);
            if (updateMessage.State.CurrentSubState is solnerex.core.draft.serialization.Picking)
            {
                CommandUtil.Execute(new GoToDraft(mode));
            }
            else
            {
                throw new Exception("Unexpected Substate: " + updateMessage.State.CurrentSubState.GetType());
            }
        }

        private void handleStatus(DraftStateUpdated msg)
        {
            // Later updates that arrive before the listener is removed overwrite this one, so the
            // check uses the latest.
            updateMessage = msg;
            loaded = true;
        }
    }
}
