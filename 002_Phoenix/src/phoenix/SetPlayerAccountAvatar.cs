/*
 * Asks the server to set the account avatar and waits for its answer. execute registers two
 * session listeners, writes the request built by PhoenixSetAccountAvatar, then yields each frame
 * until either handler sets responseReceived. Both listeners are removed once an answer arrives.
 * Callers read Succeeded and FailureMessage after the command ends. Succeeded is true after an
 * AccountPropertiesUpdated message and false after a failure message.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.session;
using solnerex.core.account.messages.incoming;
using phoenix.avatarChoice.messages.incoming;
using UnityEngine;

namespace phoenix
{
    public class SetPlayerAccountAvatar : Command
    {
        public bool Succeeded { get; private set; }
        public string FailureMessage { get; private set; }
        public readonly ArchetypeID Avatar;
        /// <summary>
        /// Set by either handler; it is the only thing that ends the wait loop in execute.
        /// </summary>
        bool responseReceived;

        public SetPlayerAccountAvatar(ArchetypeID avatar)
        {
            FailureMessage = null;
            Avatar = avatar;
        }

        protected override IEnumerator execute()
        {
            SessionProvider session = Finder.FindOrThrow<SessionProvider>();

            // The listeners are added before the request is written, so a reply handled right
            // after the write still reaches a handler.
            session.AddListener<AccountPropertiesUpdated>(onAttributeModified);
            session.AddListener<PhoenixSetAccountAvatarFailure>(onFailure);
            session.Write(PhoenixSetAccountAvatar(Avatar));

            // This loop has no timeout. If neither message arrives, the command keeps yielding.
            while (!wasServerResponseReceived())
            {
                yield return null;
            }

            session.RemoveListener<AccountPropertiesUpdated>(onAttributeModified);
            session.RemoveListener<PhoenixSetAccountAvatarFailure>(onFailure);
        }

        /// <summary>
        /// Any AccountPropertiesUpdated message counts as success; its contents are not checked.
        /// </summary>
        void onAttributeModified(AccountPropertiesUpdated evt)
        {
            responseReceived = true;
            Succeeded = true;
        }

        void onFailure(PhoenixSetAccountAvatarFailure failure)
        {
            responseReceived = true;
            Succeeded = false;
            FailureMessage = failure.Message;
            Debug.LogError("Setting account avatar failed: " + failure.Message);
        }

        bool wasServerResponseReceived()
        {
            return responseReceived;
        }

        /// <summary>
        /// Builds the request as nested dictionaries: the name "PhoenixSetAccountAvatar" and a
        /// value dictionary holding the avatar ID under "avatar".
        /// </summary>
        public static object PhoenixSetAccountAvatar(ArchetypeID avatar)
        {
            return new Dictionary<string, object>
                {
                    {"name", "PhoenixSetAccountAvatar"},
                    {
                        "value", new Dictionary<string, object>
                            {
                                {
                                    "avatar", avatar
                                }
                            }
                    }
                };
        }
    }
}
