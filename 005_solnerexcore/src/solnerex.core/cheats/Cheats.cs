/*
 * Turns a line of typed text into a running command. The first word picks a definition from the
 * scene's LocalCheatDefinitionSource behaviours, and that definition's name picks a constructor
 * marked with CheatCommandConstructorAttribute. The remaining words become the constructor's
 * arguments. The constructor table is built by reflection on first use and shared by every Cheats
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using solnerex.core.commands;
using UnityEngine;

namespace solnerex.core.cheats
{
    /// Runs a typed cheat ("name arg arg..."): finds its definition among the scene's definition sources and runs the
    /// command its [CheatCommandConstructor] builds from the arguments.
    public class Cheats : MonoBehaviour
    {
        /// <summary>
        /// Constructors keyed by lower-cased cheat name; null until commandConstructors first
        /// builds it.
        /// </summary>
        private static Dictionary<string, ConstructorInfo> constructors;

        public Command RunCheat(string text)
        {
            // A null separator array splits on any whitespace, so runs of spaces give no empty
            // words. Null or blank text yields zero words and returns null.
            var words = (text ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return null;
            }
            // Definitions from all sources are searched in turn, and the first whose name or alias
            // matches, ignoring case, wins.
            var definition = FindObjectsOfType<LocalCheatDefinitionSource>()
                .SelectMany(source => source.Definitions)
                .FirstOrDefault(d => d.Answers(words[0]));
            ConstructorInfo constructor;
            // The constructor is found by the definition's name, not the typed alias.
            if (definition == null || !commandConstructors().TryGetValue(definition.Name.ToLowerInvariant(), out constructor))
            {
                Debug.LogErrorFormat("Unknown cheat: {0}", words[0]);
                return null;
            }
            // Each defined argument is paired with the word in the same position after the name,
            // or null when too few were typed. Extra words are dropped. Example: "give abc"
            // against arguments [id, count] gives (id, "abc") and (count, null).
            var args = definition.Arguments
                .Select((argument, i) => Tuple.Create(argument, i + 1 < words.Length ? words[i + 1] : null))
                .ToList();
            // The constructor takes this one list as its only parameter.
            var command = (Command)constructor.Invoke(new object[] { args });
            // The command is started on the shared executor, so it may not have finished when it
            // is returned.
            CommandUtil.Execute(command);
            return command;
        }

        private static Dictionary<string, ConstructorInfo> commandConstructors()
        {
            if (constructors == null)
            {
                // Two marked constructors whose names match ignoring case make ToDictionary throw.
                constructors = typeof(Cheats).Assembly.GetTypes()
                    .Where(t => typeof(Command).IsAssignableFrom(t))
                    .SelectMany(t => t.GetConstructors())
                    .Where(c => c.IsDefined(typeof(CheatCommandConstructorAttribute), false))
                    .ToDictionary(c => c.GetCustomAttribute<CheatCommandConstructorAttribute>().Name.ToLowerInvariant());
            }
            return constructors;
        }
    }
}
