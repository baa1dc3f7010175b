/*
 * Turns JSON text into plain .NET objects through Newtonsoft's token tree: objects become
 * string-keyed dictionaries, scalars become their raw values, and null or undefined becomes null.
 * Arrays are rebuilt bottom-up, with each element converted before its array is typed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

/// JSON text to plain objects, as JsonFx reads untyped JSON: objects to dictionaries, arrays of one kind to typed arrays.
public static class JSON
{
    public static object Deserialize(string json)
    {
        return toObject(JToken.Parse(json));
    }

    static object toObject(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                return ((JObject)token).Properties().ToDictionary(p => p.Name, p => toObject(p.Value));
            case JTokenType.Array:
                // An array becomes a typed array only when every element has one shared non-null
                // type: [1,2] gives long[], [1,2.5] or [1,null] stays object[], and an empty array
                // (no kinds at all) stays an empty object[].
                var items = token.Select(toObject).ToArray();
                var kinds = items.Select(i => i == null ? null : i.GetType()).Distinct().ToArray();
                if (kinds.Length != 1 || kinds[0] == null) return items;
                var typed = Array.CreateInstance(kinds[0], items.Length);
                Array.Copy(items, typed, items.Length);
                return typed;
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            default:
                return ((JValue)token).Value;
        }
    }
}
