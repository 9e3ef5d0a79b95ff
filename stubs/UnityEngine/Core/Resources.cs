// Stand-in for the Unity engine: Resources.Load from JSON data files (Resources/<path>.json) and registered prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void ClearCache() { cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab = EngineLoop.FindPrefab(path);
            if (prefab != null)
            {
                if (systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
                return null;
            }
            Object asset;
            if (!cache.TryGetValue(path, out asset) || asset == null)
            {
                asset = LoadFile(path);
                if (asset != null) cache[path] = asset;
            }
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        static string FindFile(string path)
        {
            string rel = Path.Combine("Resources", path.Replace('/', Path.DirectorySeparatorChar) + ".json");
            string a = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location) ?? "", rel);
            if (File.Exists(a)) return a;
            string b = Path.Combine(AppContext.BaseDirectory, rel);
            return File.Exists(b) ? b : null;
        }

        static Object LoadFile(string path)
        {
            string file = FindFile(path);
            if (file == null) return null;
            JObject data = JObject.Parse(File.ReadAllText(file));
            string typeName = (string)data["$type"];
            Type type = typeName == null ? null : FindType(typeName);
            // Only ScriptableObject data loads from a file here. Unity's Resources.Load also
            // returns textures, audio and other assets, and logs no error for them.
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("Resources.Load: '" + path + "' names no ScriptableObject type (" + typeName + ")");
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = Path.GetFileName(path);
            data.Remove("$type");
            JsonSerializer s = JsonSerializer.Create(EngineJson.Settings());
            using (JsonReader r = data.CreateReader()) s.Populate(r, so);
            EngineLoop.Invoke(so, "Awake", new object[0]);
            EngineLoop.Invoke(so, "OnEnable", new object[0]);
            return so;
        }

        internal static Type FindType(string fullName)
        {
            foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(fullName);
                if (t != null) return t;
            }
            return null;
        }

        // An asset named in data: a registered prefab for objects, a ScriptableObject file, or a blank placeholder of the field's type.
        internal static Object Asset(string name, Type type)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (type.IsAssignableFrom(typeof(GameObject)) && EngineLoop.FindPrefab(name) != null) return EngineLoop.FindPrefab(name);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = EngineLoop.FindPrefab(name);
                if (prefab == null) return null;
                return type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && FindFile(name) != null) return Load(name, type);
            if (type.IsAbstract) return null;
            try
            {
                // Unity has no such fallback: there a reference to a missing asset compares equal
                // to null.
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException) { return null; }
        }
    }
}
