/*
 * Turns a client action into the command that plays it and yields that command. Actions arrive
 * either from ClientEventResponder or from a RunClientAction server message. Factories are cached
 * per exact action type in a static dictionary. One entry is written by hand; any other type is
 * resolved once by reflection, and when nothing fits, a null-returning factory is cached so the
 * scan is never repeated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.commands;
using solnerex.core.eventTriggers.clientActions;
using solnerex.core.eventTriggers.messages.incoming;
using solnerex.core.match.commands;
using phoenix.eventTriggers.commands;
using UnityEngine;

namespace solnerex.core.eventTriggers.commands
{
    /// Runs a client action: the command whose constructor takes that action alone (ShowPhoenixPopupCommand for a ShowPhoenixPopup...),
    /// or the one built from the action's values (ShowArrowUntilInputCommand: delay, label, target, arrow).
    public class RunClientActionCommand : Command
    {
        static readonly Dictionary<Type, Func<ClientAction, Command>> factories = new Dictionary<Type, Func<ClientAction, Command>>
        {
            { typeof(ShowArrowUntilInput), a => { var arrow = (ShowArrowUntilInput)a; return new ShowArrowUntilInputCommand(arrow.WaitMilliseconds, arrow.Label, arrow.EntityIDs.SingleOrDefault(), arrow.Handle); } },
        };

        private readonly ClientAction clientAction;

        public RunClientActionCommand(ClientAction clientAction)
        {
            this.clientAction = clientAction;
        }

        /// The server's client action, as the match's animations play it.
        [MessageCommandConstructor]
        public RunClientActionCommand(RunClientAction message) : this(message.ClientAction)
        {
        }

        protected override IEnumerator execute()
        {
            var command = create(clientAction);
            if (command == null)
            {
                Debug.LogErrorFormat("No command runs the client action {0}.", clientAction.GetType().Name);
                yield break;
            }
            yield return command;
        }

        static Command create(ClientAction action)
        {
            Func<ClientAction, Command> factory;
            // The cache is static and shared, so the lookup and the insert happen under one lock.
            lock (factories)
            {
                var type = action.GetType();
                if (!factories.TryGetValue(type, out factory))
                {
                    // Scans every concrete Command type in Command's assembly for a constructor
                    // with exactly one parameter of exactly this action type. A constructor taking
                    // a base class of the action is not found, and when several fit, the first in
                    // GetTypes order wins.
                    var constructor = typeof(Command).Assembly.GetTypes()
                        .Where(t => typeof(Command).IsAssignableFrom(t) && !t.IsAbstract)
                        .SelectMany(t => t.GetConstructors())
                        .FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType == type);
                    factory = constructor == null ? (Func<ClientAction, Command>)(a => null) : a => (Command)constructor.Invoke(new object[] { a });
                    factories.Add(type, factory);
                }
            }
            return factory(action);
        }
    }
}
