// Stand-in for the Unity engine's PlayerPrefs: kept in PlayerPrefs.json in persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// The lock lets these calls run from any thread here, while the engine's PlayerPrefs may
        /// be called only from the main thread and throws otherwise.
        /// </summary>
        private static readonly object gate = new object();
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath => Application.persistentDataPath + "/PlayerPrefs.json";

        private static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (values == null || loadedFrom != file)
                {
                    values = new Dictionary<string, object>();
                    loadedFrom = file;
                    if (File.Exists(file))
                    {
                        foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(file)))
                        {
                            values[p.Key] = p.Value.Type == JTokenType.Integer ? (object)p.Value.Value<int>()
                                : p.Value.Type == JTokenType.Float ? (object)p.Value.Value<float>() : p.Value.Value<string>();
                        }
                    }
                }
                return values;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
            }
        }

        private static void Set(string key, object value)
        {
            lock (gate)
            {
                Values[key] = value;
                Save();
            }
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                Values.Remove(key);
                Save();
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Values.Clear();
                Save();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
            }
        }

        // Forgets the loaded values; they are read again from the file on the next use.
        internal static void Reload()
        {
            lock (gate)
            {
                values = null;
            }
        }
    }
}
