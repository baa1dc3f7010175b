// Stand-in for JsonFx.Json's attributes: the name a member (or a class) takes in JSON, and members left out of it.
using System;

namespace JsonFx.Json
{
    [AttributeUsage(AttributeTargets.All)]
    public class JsonNameAttribute : Attribute
    {
        public JsonNameAttribute(string jsonName) { Name = jsonName; }

        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIgnoreAttribute : Attribute {}
}
