/*
 * Subscribes to network message events from the session provider, if one exists, and turns each
 * message whose runtime type has a registered factory into a command for the command executor.
 * Messages with no factory are ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using solnerex.core;
using solnerex.core.commands;
using solnerex.core.session;

using phoenix.play.commands;


using solnerex.core.matchmaking.messages.incoming;

public class CommandParser : MonoBehaviour
{
    CommandExecutor executor;
    SessionProvider queue;
    
    private readonly Dictionary<Type, Func<object, Command>> handlers = new Dictionary<Type, Func<object, Command>>()
    {
        // MATCH
        { typeof(MatchFound), (m) => MatchFoundCommand.FromMessage(m as MatchFound)},
    };
    

    void Start()
    {
        executor = Finder.FindOrThrow<CommandExecutor>();
        // The session provider is optional; without it no listener is added and the component
        // never creates commands.
        Finder.TryFind(out queue);

        if (queue != null) queue.AddListener<NetworkMessageEvent>(handle);
    }

    void OnDestroy()
    {
        if (queue != null) queue.RemoveListener<NetworkMessageEvent>(handle);
    }

    void handle(NetworkMessageEvent message)
    {
        Func<object, Command> creator;
        // The lookup matches the exact runtime type, so a subclass of a registered message type
        // finds no factory.
        var found = handlers.TryGetValue(message.GetType(), out creator);
        if (found)
        {
            executor.Execute(creator(message));
        }
    }
}
