/*
 * Turns JSON attribute objects into typed ReadOnlyAttribute<T> instances: Read looks up the key's
 * definition, Create builds the generic type by reflection, and Convert coerces each value to the
 * definition's type.
 */
using System;
using JsonFx.Json;
using Newtonsoft.Json.Linq;

namespace solnerex.core.attributes
{
    /// Attribute values as JSON reads them: typed by the attribute's definition, or kept as JSON until one types them.
    static class AttributeValues
    {
        internal static object Convert(object value, Type type)
        {
            // A target of object keeps the value untouched, a JToken included.
            if (type == typeof(object)) return value;
            // Null becomes default(T), for example 0 for int and null for int? or a reference
            // type.
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value) && !(value is JToken)) return value;
            // Any other value round-trips through compact JSON text into JsonFx's deserializer, so
            // the token 3 read for int? gives 3.
            var token = value as JToken ?? JToken.FromObject(value);
            if (token.Type == JTokenType.Null) return Convert(null, type);
            return JsonReader.Deserialize(token.ToString(Newtonsoft.Json.Formatting.None), type);
        }

        /// An attribute read from {"name": key, "value": v, "original": v, "mod": v}, typed by its definition.
        internal static ReadOnlyAttribute Read(JObject json)
        {
            var key = (int)json["name"];
            IAttributeDefinition definition;
            // An unknown key falls back to object, so its values stay JTokens.
            var type = AttributeDefinitions.TryGet(key, out definition) ? definition.ValueType : typeof(object);
            var value = json["value"];
            // A missing original takes the current value.
            var original = json["original"] ?? value;
            return Create(typeof(ReadOnlyAttribute<>), key, type, typed(value, type), typed(original, type), typed(json["mod"], type));
        }

        internal static ReadOnlyAttribute Create(Type attributeType, int key, Type type, object value, object original, object mod)
        {
            value = Convert(value, type);
            // A missing mod reaches Convert as null and so becomes default(T), 0 for int.
            return (ReadOnlyAttribute)Activator.CreateInstance(attributeType.MakeGenericType(type), key, value, Convert(original, type), Convert(mod, type));
        }

        static object typed(JToken token, Type type)
        {
            if (type == typeof(object)) return token;
            return Convert(token, type);
        }
    }
}
