/*
 * Treats the selection as a drag when the current choice and its parent are both entity-list
 * selections and the current choice is not a detailed reveal.
 */
using solnerex.core.match.selection;

namespace phoenix.match.selection
{
    internal static class ValidateDrag
    {
        public static bool IsDrag(Selection selection)
        {
            return selection.CurrentChoice != null &&
                    selection.CurrentChoice.Parent != null &&
                    selection.CurrentChoice is IEntityListSelection &&
                    !(selection.CurrentChoice is IDetailedRevealChoice) &&
                    selection.CurrentChoice.Parent is IEntityListSelection;
        }
    }
}
