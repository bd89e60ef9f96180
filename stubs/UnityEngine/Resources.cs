// Stand-in for the Unity engine's Resources (not the real engine): loads <AppContext.BaseDirectory>/Resources/<name>.json with LitJson.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class Resources
    {
        static Resources()
        {
            // LitJson reads numbers as int/long/double; let them fill float, long and double members.
            JsonMapper.RegisterImporter<double, float>(d => (float)d);
            JsonMapper.RegisterImporter<int, float>(i => i);
            JsonMapper.RegisterImporter<long, float>(l => l);
            JsonMapper.RegisterImporter<int, long>(i => i);
            JsonMapper.RegisterImporter<int, double>(i => i);
            JsonMapper.RegisterImporter<long, double>(l => l);
        }

        // Runs the static constructor so the importers exist before any game code uses LitJson.
        internal static void RegisterImporters()
        {
        }

        static string PathOf(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json");
        }

        // Prefabs the host puts in the Resources folder, by path.
        public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();

        // A host prefab; else fills the Object type named like the last path segment, else returns a TextAsset.
        public static Object Load(string path)
        {
            Object prefab;
            if (Prefabs.TryGetValue(path, out prefab) && prefab)
            {
                return prefab;
            }
            string file = PathOf(path);
            if (!File.Exists(file))
            {
                return null;
            }
            string seg = Path.GetFileName(path);
            Type t = Engine.FindTypeByName(seg, typeof(Object));
            if (t != null && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
            {
                return Load(path, t);
            }
            return MakeText(path, file);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = PathOf(path);
            if (!File.Exists(file))
            {
                return null;
            }
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
            {
                return MakeText(path, file);
            }
            if (typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance == typeof(GameObject))
            {
                return null;
            }
            Object o = (Object)JsonMapper.ToObject(File.ReadAllText(file), systemTypeInstance);
            o.name = Path.GetFileName(path);
            ScriptableObject so = o as ScriptableObject;
            if (so != null)
            {
                ScriptableObject.SendLoadMessages(so);
            }
            return o;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        static TextAsset MakeText(string path, string file)
        {
            TextAsset ta = new TextAsset();
            ta._bytes = File.ReadAllBytes(file);
            ta.name = Path.GetFileName(path);
            return ta;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op._isDone = true;
            return op;
        }
    }
}
