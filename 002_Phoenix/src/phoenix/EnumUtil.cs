using System;
using System.Collections.Generic;

namespace phoenix
{
    /// <summary>Typed helpers for the game's enums: parsing their names from server strings, their names, values and localization keys.</summary>
    public static class EnumUtil
    {
        public static bool TryParse<T>(string name, out T value) where T : struct, Enum
        {
            // Only names starting with a letter or underscore count, so numeric strings like "3"
            // never parse.
            bool isName = !string.IsNullOrEmpty(name) && (char.IsLetter(name[0]) || name[0] == '_');
            // Case-sensitive. IsDefined also rejects comma-joined names like "A, B" unless that
            // combined value is declared.
            if (isName && Enum.TryParse(name, false, out value) && Enum.IsDefined(typeof(T), value))
            {
                return true;
            }
            value = default(T);
            return false;
        }

        public static T Parse<T>(string name) where T : struct, Enum
        {
            T value;
            if (!TryParse(name, out value))
            {
                throw new ArgumentException(string.Format("'{0}' is no {1}", name, typeof(T).Name));
            }
            return value;
        }

        public static T ParseOrDefault<T>(string name) where T : struct, Enum
        {
            T value;
            return TryParse(name, out value) ? value : default(T);
        }

        public static bool TryFromInt<T>(int number, out T value) where T : struct, Enum
        {
            // Any int converts, and value is set either way. Only a declared value returns true.
            value = (T)Enum.ToObject(typeof(T), number);
            return Enum.IsDefined(typeof(T), value);
        }

        public static string GetName<T>(this T value) where T : struct, Enum
        {
            // A value without a name falls back to its number as text.
            return Enum.GetName(typeof(T), value) ?? value.ToString();
        }

        public static IList<T> Values<T>() where T : struct, Enum
        {
            return Array.AsReadOnly((T[])Enum.GetValues(typeof(T)));
        }

        public static string GetLocalizationKey<T>(this T value) where T : struct, Enum
        {
            // For example, GameModes.Draft gives "enum.phoenix.enums.GameModes.Draft".
            return string.Format("enum.{0}.{1}", typeof(T).FullName, GetName(value));
        }

        public static string LocalizeValue<T>(this T value) where T : struct, Enum
        {
            return L.LT(GetLocalizationKey(value));
        }
    }
}
