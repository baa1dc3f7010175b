using solnerex.core.commands;
using solnerex.core.match.selection.messages;

namespace solnerex.core.match.delorean
{
    /// Builds the commands that begin and end the server's offers.
    public interface ISelectionCommandParser
    {
        Command GetCommand(SelectionMessage message);

        Command GetCommand(SelectionFinished message);
    }
}
