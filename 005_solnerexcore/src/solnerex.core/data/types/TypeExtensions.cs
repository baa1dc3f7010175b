using System;
using System.Linq;

namespace solnerex.core.data.types
{
    public static class TypeExtensions
    {
        /// The type's name within the types that declare it, with its generic arguments: "Outer/Inner<Arg>".
        public static string GetTypeTree(this Type type)
        {
            var name = type.Name;
            if (type.IsGenericType)
            {
                name = name.Split('`')[0] + "<" + string.Join(", ", type.GetGenericArguments().Select(GetTypeTree)) + ">";
            }
            return type.DeclaringType != null ? GetTypeTree(type.DeclaringType) + "/" + name : name;
        }
    }
}
