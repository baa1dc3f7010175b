using System.Collections.Generic;

namespace solnerex.core.match.selection
{
    /// A choice among options the server names (a rune, top or bottom of the deck...), shown as a dialog's buttons.
    public interface ICustomChoice : ISingleIntegerChoice
    {
        /// The option names, in the order their numbers give.
        IList<string> Choices { get; }
    }
}
