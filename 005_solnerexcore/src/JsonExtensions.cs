using JsonFx.Json;

/// Any object to its JSON text, and JSON text back to an object, through the JsonFx reader and writer.
public static class JsonExtensions
{
    public static string ToJSON(this object value)
    {
        return JsonWriter.Serialize(value);
    }

    public static T Deserialize<T>(this string json)
    {
        return JsonReader.Deserialize<T>(json);
    }
}
