/*
 * Builds outgoing draft-service messages as plain dictionaries. Each has a "name" key naming the
 * operation and, when it takes arguments, a nested "value" dictionary. The messages are returned
 * as object and handed to session.Write by callers such as DraftProvider.Pick. Draft instances are
 * always identified under the key "instanceID".
 */
using System.Collections.Generic;
using solnerex.core.ids;
using solnerex.core.archetypes;
using solnerex.core.deck;
using phoenix.enums;
using solnerex.core.draft;
using phoenix.data.draft.messages.outgoing;

namespace phoenix.data.draft.messages
{
    public static class Outgoing
    {

        /// <summary>
        /// Request to get events available for the user.
        /// </summary>
        public static object GetActiveDrafts()
        {
            return new Dictionary<string, object>
            {
                { "name", "GetActiveDrafts" }
            };
        }

        /// <summary>
        /// Request to get the current manifest from the Phoenix Draft service.
        /// </summary>
        public static object GetDraftManifest()
        {
            return new Dictionary<string, object>
            {
                { "name", "GetDraftManifest" }
            };
        }

        /// <summary>
        /// Request to get the rewards from the DraftService
        /// </summary>
        public static object GetDraftRewards()
        {
            return new Dictionary<string, object>
            {
                { "name", "GetDraftRewards" }
            };
        }

        /// <summary>
        /// The message name is JoinDraft, not the method's name; draftType is passed through
        /// unchecked under value.mode.
        /// </summary>
        public static object StartDraftMode(string draftType)
        {
            return new Dictionary<string, object>
            {
                { "name", "JoinDraft" },
                { "value",new Dictionary<string, object>
                        {
                        { "mode", draftType }
                        }
                }
            };
        }

        /// <summary>
        /// Sends only the chosen archetype IDs with no deck; the list object itself is placed in
        /// the message.
        /// </summary>
        public static object DraftSelection(DraftEntryID draftId, List<ArchetypeID> choices)
        {
            return new Dictionary<string, object>
            {
                { "name", "DraftSelection" },
                { "value", new Dictionary<string, object>
                {
                    { "instanceID", draftId },
                    { "choices", choices }
                        }
                }
            };
        }

        /// <summary>
        /// Like DraftSelection but adds the client's current deck under "deck". DraftProvider.Pick
        /// sends a single card in choices along with the deck built from local piles, or one
        /// rebuilt from previous picks.
        /// </summary>
        public static object DraftSelectionWithDeck(DraftEntryID draftId, List<ArchetypeID> choices, SerializableDeck deck)
        {
            return new Dictionary<string, object>
            {
                { "name", "DraftSelectionWithDeck" },
                { "value",new Dictionary<string, object>
                        {
                            { "instanceID", draftId },
                            { "choices", choices },
                            { "deck", deck }
                        }
                }
            };
        }


        /// <summary>
        /// Only the draft instance ID is sent; which rewards are claimed is left to the service.
        /// </summary>
        public static object ClaimDraftRewards(DraftEntryID draftId)
        {
            return new Dictionary<string, object>
            {
                {   "name", "ClaimDraftRewards" },
                { "value", new Dictionary<string, object>
                        {
                            { "instanceID", draftId }
                        }
                }
            };
        }

        /// <summary>
        /// Carries just the instance ID, asking for the draft's current state.
        /// </summary>
        public static object GetCurrentDraftState(DraftEntryID draftId)
        {
            return new Dictionary<string, object>
            {
                {
                 "name", "GetCurrentDraftState" },
                  {
                   "value",
                    new Dictionary<string, object>
                        {
                            {
                            "instanceID", draftId }
                        }
                }
            };
        }

        /// <summary>
        /// Carries just the instance ID of the draft being resigned.
        /// </summary>
        public static object ResignDraft(DraftEntryID draftId)
        {
            return new Dictionary<string, object>
            {
                {
                    "name", "ResignDraft" },
                    {
                    "value",
                        new Dictionary<string, object>
                        {
                            {
                        "instanceID", draftId }
                        }
                }
            };
        }
    }
}
