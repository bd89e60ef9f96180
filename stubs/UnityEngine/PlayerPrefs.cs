// Stand-in for the Unity engine's PlayerPrefs (not the real engine): kept in memory, written by Save to <persistentDataPath>/playerprefs (JSON).
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;

        static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "playerprefs"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    Load();
                }
                return _values;
            }
        }

        internal static void Reload()
        {
            _values = null;
        }

        // File layout: {"key": {"t": "int"|"float"|"string", "v": value}, ...}
        static void Load()
        {
            _values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return;
            }
            JsonData data = JsonMapper.ToObject(File.ReadAllText(path));
            foreach (string key in data.Keys)
            {
                JsonData e = data[key];
                string t = (string)e["t"];
                JsonData v = e["v"];
                if (t == "int")
                {
                    _values[key] = (int)v;
                }
                else if (t == "float")
                {
                    _values[key] = v.IsDouble ? (float)(double)v : v.IsLong ? (float)(long)v : (float)(int)v;
                }
                else
                {
                    _values[key] = (string)v;
                }
            }
        }

        public static void Save()
        {
            JsonWriter w = new JsonWriter();
            w.PrettyPrint = true;
            w.WriteObjectStart();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                w.WritePropertyName(kv.Key);
                w.WriteObjectStart();
                w.WritePropertyName("t");
                if (kv.Value is int)
                {
                    w.Write("int");
                    w.WritePropertyName("v");
                    w.Write((int)kv.Value);
                }
                else if (kv.Value is float)
                {
                    w.Write("float");
                    w.WritePropertyName("v");
                    w.Write((double)(float)kv.Value);
                }
                else
                {
                    w.Write("string");
                    w.WritePropertyName("v");
                    w.Write((string)kv.Value);
                }
                w.WriteObjectEnd();
            }
            w.WriteObjectEnd();
            Directory.CreateDirectory(Engine.PersistentDataPath);
            File.WriteAllText(FilePath, w.ToString());
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
    }
}
