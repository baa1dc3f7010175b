using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace solnerex.core.attributes
{
    /// A set of attributes by key, as the server sends them (a JSON array of {"name": key, "value": ...}). Looking up an
    /// attribute that is not there adds it empty, so that whoever holds it sees the value the server sends later.
    [JsonConverter(typeof(ReadOnlyAttributes.Converter))]
    public class ReadOnlyAttributes : IHasAttributes, IEnumerable<IAttribute>
    {
        /// <summary>
        /// One attribute per key; an entry is only replaced by a typed one, never removed, so
        /// references handed out keep receiving values.
        /// </summary>
        protected readonly Dictionary<int, ReadOnlyAttribute> attributes = new Dictionary<int, ReadOnlyAttribute>();

        /// Attributes handed out earlier and since replaced by a typed one of the same key; they keep taking values.
        readonly Dictionary<int, ReadOnlyAttribute> replaced = new Dictionary<int, ReadOnlyAttribute>();

        public ReadOnlyAttributes()
        {
        }

        public ReadOnlyAttributes(IEnumerable<IAttribute> attributes)
        {
            foreach (var attribute in attributes) set(attribute);
        }

        public ReadOnlyAttribute<T> GetAttribute<T>(AttributeDefinition<T> definition)
        {
            ReadOnlyAttribute found;
            // The held attribute is reused only when it is already typed as T; otherwise a typed
            // one is made for the key.
            if (attributes.TryGetValue(definition.Key, out found) && found is ReadOnlyAttribute<T> typed) return typed;
            typed = (ReadOnlyAttribute<T>)AttributeValues.Create(attributeType, definition.Key, typeof(T), default(T), default(T), default(T));
            // The untyped attribute handed out earlier keeps its holders, so it passes its value
            // to the typed one now and stays in replaced for later values.
            if (found != null) { typed.SetFrom(found); replaced[definition.Key] = found; }
            attributes[definition.Key] = typed;
            return typed;
        }

        /// The attribute of that key, untyped; an empty one when there is none.
        public ReadOnlyAttribute GetAttribute(int key)
        {
            ReadOnlyAttribute found;
            // A missing key gets an empty object-typed attribute, so later values from the server
            // reach this same instance.
            if (!attributes.TryGetValue(key, out found)) attributes.Add(key, found = AttributeValues.Create(attributeType, key, typeof(object), null, null, null));
            return found;
        }

        IAttribute<T> IHasAttributes.GetAttribute<T>(AttributeDefinition<T> definition)
        {
            return GetAttribute(definition);
        }

        public IEnumerator<IAttribute> GetEnumerator()
        {
            // Attributes whose value is null are left out of enumeration, and so out of the JSON
            // written.
            return attributes.Values.Where(a => a.Value != null).Cast<IAttribute>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// Takes the value of an attribute, into the one of its key that holders already have.
        protected void set(IAttribute attribute)
        {
            // An IAttribute that is not a ReadOnlyAttribute is wrapped, so SetFrom has a
            // ReadOnlyAttribute to copy from.
            var source = attribute as ReadOnlyAttribute ?? AttributeValues.Create(typeof(ReadOnlyAttribute<>), attribute.Name, typeof(object), attribute.Value, attribute.Value, null);
            ReadOnlyAttribute held;
            if (!attributes.TryGetValue(attribute.Name, out held))
            {
                // A new key takes the value type of the incoming attribute, e.g. a
                // ReadOnlyAttribute<int> source makes an int holder; a wrapped one makes an object
                // holder.
                var type = source.GetType().GetGenericArguments()[0];
                attributes.Add(attribute.Name, held = AttributeValues.Create(attributeType, attribute.Name, type, null, null, null));
            }
            held.SetFrom(source);
            ReadOnlyAttribute old;
            // Keeps the earlier, replaced attribute in step with the typed one.
            if (replaced.TryGetValue(attribute.Name, out old)) old.SetFrom(source);
        }

        /// The generic class of the attributes held here.
        protected virtual System.Type attributeType { get { return typeof(ReadOnlyAttribute<>); } }

        sealed class Converter : JsonConverter
        {
            public override bool CanConvert(System.Type objectType) { return typeof(ReadOnlyAttributes).IsAssignableFrom(objectType); }

            public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                // Builds the declared type, so a subclass with another attributeType is read as
                // itself; it needs a parameterless constructor.
                var result = (ReadOnlyAttributes)System.Activator.CreateInstance(objectType);
                foreach (JObject json in JArray.Load(reader)) result.set(AttributeValues.Read(json));
                return result;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartArray();
                foreach (var attribute in (ReadOnlyAttributes)value)
                {
                    writer.WriteStartObject();
                    writer.WritePropertyName("name");
                    writer.WriteValue(attribute.Name);
                    writer.WritePropertyName("value");
                    serializer.Serialize(writer, attribute.Value);
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }
        }
    }
}
