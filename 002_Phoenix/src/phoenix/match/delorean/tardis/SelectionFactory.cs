/*
 * Turns selection messages into commands: a SelectionMessage becomes a SelectionOffer and a
 * SelectionFinished becomes a PhoenixSelectionEndOffer, with a new command built on every call.
 * Instance is shared, though the public constructor allows more instances.
 */
using phoenix;
using phoenix.match.commands.message;
using solnerex.core.commands;
using solnerex.core.match.delorean;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;

namespace phoenix.match.delorean.tardis
{
    public class SelectionFactory : ISelectionCommandParser
    {
        public static SelectionFactory Instance = new SelectionFactory();

        public SelectionFactory()
        {
        }

        public Command GetCommand(SelectionMessage message)
        {
            return new SelectionOffer(message);
        }

        public Command GetCommand(SelectionFinished message)
        {
            return new PhoenixSelectionEndOffer(message);
        }
    }
}
