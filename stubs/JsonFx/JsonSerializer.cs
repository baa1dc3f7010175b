// Stand-in for JsonFx.Json's reader and writer, handing on to Newtonsoft.Json: public fields and properties,
// under their [JsonName], leaving out [JsonIgnore]; enums are written by name; a class built from one value (an id:
// no public fields or properties, a public constructor of one string or number, and its own ToString) is read from and written as that value,
// also as a dictionary key. An abstract class that names a type-hint property (an attribute of it with a PropertyName, as the
// maker's TypeHinting) is read as its subclass, in its assembly, of the name that property holds.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    public static class JsonWriter
    {
        public static string Serialize(object value) { return JsonConvert.SerializeObject(value, JsonFxContract.Settings); }
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string json) { return JsonConvert.DeserializeObject<T>(json, JsonFxContract.Settings); }
        public static object Deserialize(string json, Type type) { return JsonConvert.DeserializeObject(json, type, JsonFxContract.Settings); }
    }

    sealed class JsonFxContract : DefaultContractResolver
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new JsonFxContract { IgnoreSerializableAttribute = true },
            Converters = { new StringEnumConverter() },
            NullValueHandling = NullValueHandling.Ignore,
        };

        protected override JsonContract CreateContract(Type objectType)
        {
            var contract = base.CreateContract(objectType);
            var hint = objectType.IsAbstract ? objectType.GetCustomAttributes(false).Select(a => a.GetType().GetProperty("PropertyName")?.GetValue(a) as string).FirstOrDefault(n => n != null) : null;
            if (hint != null) contract.Converter = new TypeHintConverter(hint);
            var constructor = ValueConverter.ConstructorOf(objectType);
            if (constructor != null)
            {
                contract.Converter = new ValueConverter(constructor);
                TypeDescriptor.AddAttributes(objectType, new TypeConverterAttribute(typeof(KeyConverter)));
            }
            return contract;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            var name = member.GetCustomAttribute<JsonNameAttribute>(true);
            if (name != null) property.PropertyName = name.Name;
            if (member.GetCustomAttribute<JsonIgnoreAttribute>(true) != null) property.Ignored = true;
            return property;
        }
    }

    /// Reads such a class from a dictionary key, its one value.
    sealed class KeyConverter : TypeConverter
    {
        readonly ConstructorInfo constructor;

        public KeyConverter(Type type) { constructor = ValueConverter.ConstructorOf(type); }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return sourceType == typeof(string); }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            var type = constructor.GetParameters()[0].ParameterType;
            return constructor.Invoke(new[] { Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture) });
        }
    }

    sealed class ValueConverter : JsonConverter
    {
        readonly ConstructorInfo constructor;

        public ValueConverter(ConstructorInfo constructor) { this.constructor = constructor; }

        internal static ConstructorInfo ConstructorOf(Type type)
        {
            if (!type.IsClass || type.IsAbstract || type == typeof(string) || type.GetConstructor(Type.EmptyTypes) != null) return null;
            if (type.GetMethod("ToString", Type.EmptyTypes).DeclaringType != type || type.GetFields().Length > 0 || type.GetProperties().Length > 0) return null;
            foreach (var constructor in type.GetConstructors())
            {
                var parameters = constructor.GetParameters();
                if (parameters.Length == 1 && (parameters[0].ParameterType == typeof(string) || parameters[0].ParameterType.IsPrimitive)) return constructor;
            }
            return null;
        }

        public override bool CanConvert(Type objectType) { return true; }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var type = constructor.GetParameters()[0].ParameterType;
            return constructor.Invoke(new[] { Convert.ChangeType(reader.Value, type, System.Globalization.CultureInfo.InvariantCulture) });
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            var text = value.ToString();
            if (constructor.GetParameters()[0].ParameterType == typeof(string)) writer.WriteValue(text);
            else writer.WriteRawValue(text);
        }
    }

    /// Reads an abstract class as the subclass its type-hint property names.
    sealed class TypeHintConverter : JsonConverter
    {
        readonly string property;

        public TypeHintConverter(string property) { this.property = property; }

        public override bool CanWrite { get { return false; } }

        public override bool CanConvert(Type objectType) { return objectType.IsAbstract; }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var json = JObject.Load(reader);
            var name = (string)json[property];
            var type = objectType.Assembly.GetTypes().FirstOrDefault(t => t.Name == name && objectType.IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null) throw new JsonSerializationException(string.Format("No {0} is named {1}", objectType.Name, name));
            var value = Activator.CreateInstance(type);
            serializer.Populate(json.CreateReader(), value);
            return value;
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
