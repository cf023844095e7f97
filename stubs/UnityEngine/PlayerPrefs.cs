// Stand-in for UnityEngine (Unity engine): PlayerPrefs, kept in Application.persistentDataPath/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        /// <summary>
        /// Every call takes this lock, so any thread may use PlayerPrefs in this stub, whereas
        /// Unity allows PlayerPrefs calls only from the main thread.
        /// </summary>
        private static readonly object _lock = new object();

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null) Reload();
                return _values;
            }
        }

        // File format: { "key": { "int": 1 } | { "float": 1.5 } | { "string": "x" } }.
        internal static void Reload()
        {
            lock (_lock)
            {
                _values = new Dictionary<string, object>();
                var path = FilePath;
                if (!File.Exists(path)) return;
                try
                {
                    var root = JObject.Parse(File.ReadAllText(path));
                    foreach (var p in root.Properties())
                    {
                        if (!(p.Value is JObject entry)) continue;
                        if (entry["int"] != null) _values[p.Name] = entry["int"].Value<int>();
                        else if (entry["float"] != null) _values[p.Name] = entry["float"].Value<float>();
                        else if (entry["string"] != null) _values[p.Name] = entry["string"].Value<string>();
                    }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message); }
            }
        }

        public static void Save()
        {
            lock (_lock)
            {
                var root = new JObject();
                foreach (var kv in Values)
                {
                    string kind = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                    root[kv.Key] = new JObject { [kind] = JToken.FromObject(kv.Value) };
                }
                File.WriteAllText(FilePath, root.ToString(Formatting.Indented));
            }
        }

        public static void SetInt(string key, int value) { lock (_lock) Values[key] = value; }
        public static void SetFloat(string key, float value) { lock (_lock) Values[key] = value; }
        public static void SetString(string key, string value) { lock (_lock) Values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { lock (_lock) return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { lock (_lock) return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { lock (_lock) return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }

        public static bool HasKey(string key) { lock (_lock) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (_lock) Values.Remove(key); }
    }
}
