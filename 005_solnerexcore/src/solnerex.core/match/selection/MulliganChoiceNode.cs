using System;
using solnerex.core.match.selection.messages;
using solnerex.core.session;

namespace solnerex.core.match.selection
{
    /// The offer of the opening hand: a custom choice between keeping it ("mulligan.keep") and redrawing it
    /// ("mulligan.redraw"), answered with the number of the option made; the mulligan's buttons make it, not a dialog.
    public class MulliganChoiceNode : ISelectionRoot, IMulliganChoice
    {
        public const string Keep = "mulligan.keep", Redraw = "mulligan.redraw";

        private readonly CustomChoiceRequired message;
        private int selected = -1;

        public MulliganChoiceNode(CustomChoiceRequired message)
        {
            this.message = message;
        }

        /// Whether the custom choice is the mulligan's.
        public static bool Offers(CustomChoiceRequired message)
        {
            return message.Choices != null && Array.IndexOf(message.Choices, Keep) >= 0 && Array.IndexOf(message.Choices, Redraw) >= 0;
        }

        public localization.LocalizableText Prompt { get { return message.Prompt; } }

        public ISelectionNode Parent { get { return null; } }

        public bool MayCancel { get { return false; } }

        public ISelectionNode Current { get { return this; } }

        public bool MayAdvance { get { return selected >= 0; } }

        public void MakeMulliganChoice(bool redraw)
        {
            selected = Array.IndexOf(message.Choices, redraw ? Redraw : Keep);
        }

        public void Advance()
        {
            if (selected >= 0)
            {
                Finder.FindOrThrow<SessionProvider>().Write(new CustomChoiceMade(message.GameID, message.Counter, selected));
            }
        }

        public void Cancel() {}
    }
}
