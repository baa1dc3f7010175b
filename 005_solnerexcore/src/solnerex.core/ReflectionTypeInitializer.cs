using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using solnerex.core.commands;
using solnerex.core.data.JSON;
using solnerex.core.match.commands;
using UnityEngine;

namespace solnerex.core
{
    /// Finds by reflection, once, the game's message, effect, client action and target information classes by their JSON type name,
    /// the commands built from a message type and the commands of the server's named sequences.
    public static class ReflectionTypeInitializer
    {
        static readonly object initializing = new object();
        static Dictionary<string, Type> jsonTypes;
        static Dictionary<Type, ConstructorInfo> messageCommands;
        static Dictionary<string, ConstructorInfo> sequenceCommands;

        public static void Initialize()
        {
            lock (initializing)
            {
                if (jsonTypes != null) return;
                var types = new Dictionary<string, Type>();
                var messages = new Dictionary<Type, ConstructorInfo>();
                var sequences = new Dictionary<string, ConstructorInfo>();
                foreach (var type in typeof(ReflectionTypeInitializer).Assembly.GetTypes())
                {
                    if (type.IsDefined(typeof(SolnerexJsonMessageAttribute), false) || type.IsDefined(typeof(SolnerexJsonEffectAttribute), false)
                        || (typeof(eventTriggers.clientActions.ClientAction).IsAssignableFrom(type) && !type.IsAbstract)
                        || (typeof(match.selection.TargetInformation).IsAssignableFrom(type) && !type.IsAbstract))
                    {
                        if (types.ContainsKey(type.Name)) Debug.LogWarningFormat("Two JSON types are named {0}: {1} and {2}; keeping the first.", type.Name, types[type.Name], type);
                        else types.Add(type.Name, type);
                    }
                    if (!typeof(Command).IsAssignableFrom(type) || type.IsAbstract) continue;
                    foreach (var constructor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        var message = constructor.GetCustomAttribute<MessageCommandConstructorAttribute>();
                        if (message != null && constructor.GetParameters().Length == 1)
                        {
                            var messageType = constructor.GetParameters()[0].ParameterType;
                            if (!messages.ContainsKey(messageType) || message.IsOverride) messages[messageType] = constructor;
                        }
                        foreach (var sequence in constructor.GetCustomAttributes<SequenceCommandConstructorAttribute>())
                        {
                            sequences[sequence.Name] = constructor;
                        }
                    }
                }
                messageCommands = messages;
                sequenceCommands = sequences;
                jsonTypes = types;
            }
        }

        /// The message or effect class the server names by this type name.
        public static bool TryGetJsonType(string name, out Type type)
        {
            Initialize();
            return jsonTypes.TryGetValue(name ?? "", out type);
        }

        /// The command built from the message by the [MessageCommandConstructor] of its type (or of its nearest base), or null.
        public static Command CreateMessageCommand(object message)
        {
            Initialize();
            for (var type = message.GetType(); type != null; type = type.BaseType)
            {
                ConstructorInfo constructor;
                if (messageCommands.TryGetValue(type, out constructor)) return construct(constructor, message);
            }
            return null;
        }

        /// The command of the server's sequence of that name, built from its id, name and commands; null for an unknown name.
        public static Command CreateSequenceCommand(string name, params object[] args)
        {
            Initialize();
            ConstructorInfo constructor;
            return sequenceCommands.TryGetValue(name, out constructor) ? construct(constructor, args) : null;
        }

        static Command construct(ConstructorInfo constructor, params object[] args)
        {
            try
            {
                return (Command)constructor.Invoke(args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
