// Stand-in for UnityEngine.PlayerPrefs: keys and values kept in a file in the player's data folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> prefs
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
                }
                return values;
            }
        }

        internal static void reload() { values = null; }

        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && (v is long || v is int) ? System.Convert.ToInt32(v) : defaultValue; }
        public static void SetInt(string key, int value) { set(key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out var v) && (v is double || v is float) ? System.Convert.ToSingle(v) : defaultValue; }
        public static void SetFloat(string key, float value) { set(key, value); }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            prefs.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            prefs.Clear();
            Save();
        }

        /// <summary>
        /// Each SetString, SetInt, SetFloat, DeleteKey and DeleteAll rewrites the whole file at
        /// once, while Unity writes only on Save or when the application quits.
        /// </summary>
        static void set(string key, object value)
        {
            prefs[key] = value;
            Save();
        }

        public static void Save() { File.WriteAllText(file, JsonConvert.SerializeObject(prefs)); }
    }
}
