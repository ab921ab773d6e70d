// Stand-in for UnityEngine (Unity engine): PlayerPrefs, kept in <persistentDataPath>/playerprefs.json and written through on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        // key -> int, float or string; null until read from the file
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        // Called by the stand-in when the data path changes or on StandIn.Reset: the file is read again on next use.
        internal static void Reload()
        {
            values = null;
        }

        static void Load()
        {
            var loaded = new Dictionary<string, object>();
            string path = FilePath;
            if (File.Exists(path))
            {
                JObject json = JObject.Parse(File.ReadAllText(path));
                foreach (JProperty p in json.Properties())
                {
                    if (p.Value.Type == JTokenType.Integer) loaded[p.Name] = (int)p.Value;
                    else if (p.Value.Type == JTokenType.Float) loaded[p.Name] = (float)p.Value;
                    else if (p.Value.Type == JTokenType.String) loaded[p.Name] = (string)p.Value;
                }
            }
            values = loaded;
        }

        static void Write()
        {
            var json = new JObject();
            foreach (var pair in Values)
            {
                if (pair.Value is int i) json[pair.Key] = i;
                else if (pair.Value is float f) json[pair.Key] = new JValue(f);
                else json[pair.Key] = (string)pair.Value;
            }
            File.WriteAllText(FilePath, json.ToString(Formatting.Indented));
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T t ? t : defaultValue;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Write();
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }

        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Write();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        /// <summary>
        /// Every Set and Delete already writes the file, so this only writes it once more; in
        /// Unity, changes are written to disk on Save or when the application quits.
        /// </summary>
        public static void Save()
        {
            Write();
        }
    }
}
