/*
 * Keeps one static table of attribute definitions keyed by their int key; Initialize replaces the
 * whole table and TryGet serves lookups, so readers see only the definitions from the latest
 * Initialize.
 */
using System;
using System.Collections.Generic;

namespace solnerex.core.attributes
{
    /// The game's attribute definitions by key, which type the attribute values read from the server.
    public static class AttributeDefinitions
    {
        static readonly Dictionary<int, IAttributeDefinition> byKey = new Dictionary<int, IAttributeDefinition>();

        public static void Initialize(IEnumerable<IAttributeDefinition> definitions)
        {
            byKey.Clear();
            foreach (var definition in definitions)
            {
                // A duplicate key throws partway, leaving the definitions before it in the table.
                if (byKey.ContainsKey(definition.Key)) throw new ArgumentException("Two attribute definitions have the key " + definition.Key);
                byKey.Add(definition.Key, definition);
            }
        }

        public static bool TryGet(int key, out IAttributeDefinition definition)
        {
            return byKey.TryGetValue(key, out definition);
        }
    }
}
