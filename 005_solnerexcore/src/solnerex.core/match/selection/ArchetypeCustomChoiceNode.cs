/*
 * Presents a server offer of one card among cards described only by attribute sets. It acts as a
 * root with a single node: it is its own current node and has no parent. Select stores a button
 * index, and Advance sends that index to the session in a CustomChoiceMade message, together with
 * the message's game ID and counter. Cancel only clears the stored index.
 */
using System.Collections.Generic;
using solnerex.core.attributes;
using solnerex.core.match.selection.messages;
using solnerex.core.session;

namespace solnerex.core.match.selection
{
    /// An offer of one among cards shown by their attributes; advancing with one chosen answers it with its number.
    public class ArchetypeCustomChoiceNode : ISelectionRoot, IArchetypeCustomChoice
    {
        private readonly ArchetypeCustomChoiceRequired message;
        private int selected = -1;

        public ArchetypeCustomChoiceNode(ArchetypeCustomChoiceRequired message, ISelectionNodeFactory factory)
        {
            this.message = message;
        }

        public IList<MutableAttributes> Buttons { get { return message.Buttons; } }

        public EntityID SourceEntity { get { return message.SourceEntity; } }

        public localization.LocalizableText Prompt { get { return message.Prompt; } }

        public ISelectionNode Parent { get { return null; } }

        public bool MayCancel { get { return message.MayCancel; } }

        public ISelectionNode Current { get { return this; } }

        public bool MayAdvance { get { return selected >= 0; } }

        public void Select(int index)
        {
            // An index out of range, for example 3 with three buttons, keeps the earlier choice.
            if (index >= 0 && index < message.Buttons.Length)
            {
                selected = index;
            }
        }

        public void Advance()
        {
            // With nothing chosen (-1), Advance sends nothing, and the node stays as it is.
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
