// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static JObject data = new JObject();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static JObject Data
        {
            get
            {
                string path = FilePath;
                if (path != loadedFrom)
                {
                    loadedFrom = path;
                    data = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
                }
                return data;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file at once, while Unity holds changes until quit or until
        /// PlayerPrefs.Save, which is public there but internal here.
        /// </summary>
        static void Set(string key, JToken value) { Data[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JToken t = Data[key];
            return t != null && t.Type == JTokenType.Integer ? (int)t : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JToken t = Data[key];
            return t != null && t.Type == JTokenType.String ? (string)t : defaultValue;
        }
        public static bool HasKey(string key) { return Data[key] != null; }
        internal static void Save() { File.WriteAllText(FilePath, Data.ToString(Formatting.Indented)); }
    }
}
