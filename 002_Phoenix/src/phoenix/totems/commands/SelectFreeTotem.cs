/*
 * Command that handles the free totem grant. It requests the choices over the session, waits for
 * the reply and drops totems the collection already holds. If any remain, it opens the totem
 * select scene with a context object holding the choices, the selection and an acknowledgement
 * flag. After acknowledgement it takes the selected totem and removes the context. It then sends
 * the selection, or the first offered choice if none remained, and waits for the account's choice
 * flag to turn true.
 */
using System.Collections;
using System.Linq;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.session;
using phoenix.attributes;
using phoenix.UI.globalNav;
using phoenix.command;
using phoenix.data.context;
using phoenix.totems.messages;

namespace phoenix.totems.commands
{
    public class SelectFreeTotem : Command
    {
        /// <summary>
        /// Shared name of the context object that the totem selection UI looks up.
        /// </summary>
        public const string ContextName = "TotemSelectContext";

        /// <summary>
        /// True only when the player went through the selection scene.
        /// </summary>
        public bool PlayerSelectedTotem {get; private set;}

        private solnerex.core.data.composition.DataComposition selectDeckContext;

        private PhoenixFreeTotemChoices totemChoices;

        protected override IEnumerator execute()
        {
            PlayerSelectedTotem = false;
            SessionProvider session = SessionProvider.Find();
            // The listener is added before the request is written, so the reply cannot arrive
            // unheard.
            session.AddListener<PhoenixFreeTotemChoices>(recievedFreeTotemChoice);
            session.Write(new PhoenixRequestFreeTotemChoices());

            while(totemChoices == null)
            {
                yield return null;
            }

            session.RemoveListener<PhoenixFreeTotemChoices>(recievedFreeTotemChoice);
            // Taken before owned totems are removed, so it is the first offered choice even if
            // already owned.
            var selectedTotem = totemChoices.Choices.FirstOrDefault();
            totemChoices.Choices.RemoveAll(totemArchId => Collection.Find().GetTotalCount(totemArchId) > 0);

            if(totemChoices.Choices.Count > 0)
            {
                selectDeckContext =  ContextObjectUtil.CreateContextObject(ContextName);
                var totemSelect = selectDeckContext.Add(new SelectedTotem());
                var freeTotemContext = selectDeckContext.Add(new FreeTotemContext());
                var acknowledgement = selectDeckContext.Add(new PlayerAcknowledgementState());
                acknowledgement.Acknowledged = false;
                freeTotemContext.Choices = totemChoices.Choices;

                yield return new SceneTransition(PhxScenes.TotemSelect).Execute();

                // Waits until something sets Acknowledged to true; there is no timeout.
                while(acknowledgement.Acknowledged == false)
                {
                    yield return null;
                }


                selectedTotem = totemSelect.Totem;
                PlayerSelectedTotem = true;

                // The context is removed before the selection is sent.
                ContextObjectUtil.CleanupContextObject(ContextName);
            }

            session.Write(new PhoenixFreeTotemSelection(){Choice = selectedTotem});

            // Finishes only once the account's free totem choice attribute reads true.
            while(hasGottenTotemChoice() == false)
            {
                yield return null;
            }
        }

        private void recievedFreeTotemChoice(PhoenixFreeTotemChoices msg)
        {
            totemChoices = msg;
        }

        private bool hasGottenTotemChoice()
        {
            AccountProvider accountProvider = AccountProvider.Find();
            var totemChoice = accountProvider.Account.GetAttribute<bool?>(PhoenixAttributes.PhoenixFreeTotemChoice).Value ?? false;
            return totemChoice;
        }
    }
}
