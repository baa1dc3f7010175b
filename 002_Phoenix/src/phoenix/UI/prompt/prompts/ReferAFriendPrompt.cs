/*
 * Dismissable prompt that keeps the given email address and also shows it as a BasicName inside
 * its prompt data.
 */
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;
using UnityEngine;

namespace phoenix.UI.prompt.prompts
{
    class ReferAFriendPrompt : DismissablePrompt, IPromptWithData
    {
        public DataComposition PromptData { get; private set; }

        public readonly string Email;

        public ReferAFriendPrompt(string email) : base()
        {
            this.Email = email;
            this.PromptData = new DataComposition(new BasicName(email));
        }
    }
}
