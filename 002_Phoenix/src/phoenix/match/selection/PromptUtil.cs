using solnerex.core.match.selection;
using UnityEngine;

namespace phoenix.match.selection
{
    /// <summary>
    /// Helper for determining the correct prompt message for a given selection node
    /// </summary>
    internal static class PromptUtil
    {
        /// <summary>
        /// Determine if the selection node is one of the reveal types
        /// </summary>
        internal static bool IsReveal(ISelectionNode selectionChoice)
        {
            // A null node, or one of any other type, counts as not a reveal.
            bool is_reveal = false;

            if (selectionChoice != null)
            {
                if (selectionChoice is IIntegerSelection)
                {
                    is_reveal = true;
                }
                else if (selectionChoice is ICustomChoice)
                {
                    is_reveal = true;
                }
                else if (selectionChoice is IArchetypeCustomChoice)
                {
                    is_reveal = true;
                }
                else if (selectionChoice is IRevealChoice)
                {
                    // Checks run in order, so a node that also implements an earlier interface
                    // returns before this one. Such a node logs no warning.
                    Debug.LogWarning("Using obsolete IRevealChoice.");
                    is_reveal = true;
                }
                else if (selectionChoice is IDetailedRevealChoice)
                {
                    is_reveal = true;
                }
            }

            return is_reveal;
        }
    }
}
