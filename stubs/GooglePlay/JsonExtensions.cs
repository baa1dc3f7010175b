// Stand-in for Prime31's JSON string extensions (MiniJSON): a JSON object read into a dictionary.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace phoenix.commerce.external.googleStore.Prime31
{
    public static class JsonExtensions
    {
        /// The JSON object as a dictionary (nested objects as dictionaries, arrays as lists, numbers as long or double); null if it is no object.
        public static object dictionaryFromJson(this string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return document.RootElement.ValueKind == JsonValueKind.Object ? toObject(document.RootElement) : null;
            }
        }

        private static object toObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => toObject(p.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(toObject).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integer;
                    return element.TryGetInt64(out integer) ? (object)integer : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
