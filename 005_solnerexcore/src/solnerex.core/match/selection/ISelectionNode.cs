using solnerex.core.localization;

namespace solnerex.core.match.selection
{
    /// One step of the choice the server offers; games give its kinds (a sideboard choice...) their own members.
    public interface ISelectionNode
    {
        /// The node this one was reached from, or null for the offer's root.
        ISelectionNode Parent { get; }

        /// The text the choice is asked with (the rules' prompt ID, localized when shown): the offer's, unless a node has its own.
        LocalizableText Prompt { get { return Parent == null ? null : Parent.Prompt; } }

        /// Whether the player may step back from this node to its parent.
        bool MayCancel { get; }

        /// The offer this node belongs to: the first node up its parents.
        ISelectionRoot Root { get { return Parent == null ? this as ISelectionRoot : Parent.Root; } }

        /// Whether the player's choices at this node so far let the offer move on.
        bool MayAdvance { get { return true; } }

        /// The node the offer moves on to from this one, or null when advancing answers the offer.
        ISelectionNode NodeToAdvanceTo() { return null; }
    }
}
