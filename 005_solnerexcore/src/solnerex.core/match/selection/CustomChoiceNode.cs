/*
 * Presents a server offer of one named option as a root with a single node that is its own current
 * node. Select records an option index, and Advance writes a CustomChoiceMade to the session with
 * the message's game ID, counter and that index. Cancel resets the index to -1, after which
 * advancing is not allowed.
 */
using System.Collections.Generic;
using solnerex.core.match.selection.messages;
using solnerex.core.session;

namespace solnerex.core.match.selection
{
    /// An offer of one among options the server names; advancing with an option chosen answers it.
    public class CustomChoiceNode : ISelectionRoot, ICustomChoice
    {
        private readonly CustomChoiceRequired message;
        private int selected = -1;

        public CustomChoiceNode(CustomChoiceRequired message, ISelectionNodeFactory factory)
        {
            this.message = message;
        }

        public IList<string> Choices { get { return message.Choices; } }

        public localization.LocalizableText Prompt { get { return message.Prompt; } }

        public ISelectionNode Parent { get { return null; } }

        public bool MayCancel { get { return message.MayCancel; } }

        public ISelectionNode Current { get { return this; } }

        public bool MayAdvance { get { return selected >= 0; } }

        public void Select(int index)
        {
            // An out-of-range index, such as -2 or Choices.Length, leaves the previous choice as
            // it was.
            if (index >= 0 && index < message.Choices.Length)
            {
                selected = index;
            }
        }

        public void Advance()
        {
            // Without a valid choice, nothing is written.
            if (selected >= 0)
            {
                Finder.FindOrThrow<SessionProvider>().Write(new CustomChoiceMade(message.GameID, message.Counter, selected));
            }
        }

        public void Cancel()
        {
            selected = -1;
        }
    }
}
