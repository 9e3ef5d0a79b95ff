// Stand-in for Firebase Realtime Database: an in-process JSON tree kept in the file named by GAME_FIREBASE_DB.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        FirebaseDatabase() { }

        public DatabaseReference RootReference { get { return new DatabaseReference(new string[0]); } }

        public DatabaseReference GetReference(string path) { return new DatabaseReference(Tree.Split(path)); }

        /// <summary>Set by a test: every read faults, as on a lost connection.</summary>
        public static bool FailReadsForTests;
    }

    public sealed class DatabaseReference
    {
        internal readonly string[] Path;

        internal DatabaseReference(string[] path) { Path = path; }

        public DatabaseReference Child(string pathString)
        {
            string[] more = Tree.Split(pathString);
            string[] path = new string[Path.Length + more.Length];
            Path.CopyTo(path, 0);
            more.CopyTo(path, Path.Length);
            return new DatabaseReference(path);
        }

        public CompletedTask<DataSnapshot> GetValueAsync()
        {
            if (FirebaseDatabase.FailReadsForTests)
                return CompletedTask<DataSnapshot>.FromException(new InvalidOperationException("The read failed (FailReadsForTests)."));
            return CompletedTask<DataSnapshot>.FromResult(Tree.Snapshot(Path));
        }

        /// <summary>
        /// The value is written to the local tree and saved to the file before this method returns,
        /// so the task is already complete; the SDK's task completes only once the server has
        /// acknowledged the write.
        /// </summary>
        public Task SetValueAsync(object value)
        {
            Tree.Write(Path, Tree.Normalize(value));
            return Task.CompletedTask;
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            object node;
            try { node = Tree.FromJson(jsonValue); }
            catch (JsonException e) { return Task.FromException(e); }
            Tree.Write(Path, node);
            return Task.CompletedTask;
        }

        public Task RemoveValueAsync()
        {
            Tree.Write(Path, null);
            return Task.CompletedTask;
        }

        /// <summary>Runs the handler once on the current value and commits what it returns with Success; Abort faults the task.</summary>
        public CompletedTask<DataSnapshot> RunTransaction(Func<MutableData, TransactionResult> transaction)
        {
            MutableData data = new MutableData(Tree.Copy(Tree.Get(Path)));
            TransactionResult result;
            try { result = transaction(data); }
            catch (Exception e) { return CompletedTask<DataSnapshot>.FromException(e); }
            if (result == null || result.Aborted)
                return CompletedTask<DataSnapshot>.FromException(new InvalidOperationException("The transaction was aborted by the user."));
            Tree.Write(Path, result.Data.Node);
            return CompletedTask<DataSnapshot>.FromResult(Tree.Snapshot(Path));
        }

        /// <summary>Raised once per existing child when added, then for each child that a later write adds.</summary>
        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            // Handlers for the children that already exist run inside this call, and later
            // handlers run inside the write that causes them, before that write returns; the SDK
            // delivers these events asynchronously.
            add { Tree.AddListener(this, true, value); }
            remove { Tree.RemoveListener(Path, true, value); }
        }

        /// <summary>Raised for each child whose value a later write changes.</summary>
        public event EventHandler<ChildChangedEventArgs> ChildChanged
        {
            add { Tree.AddListener(this, false, value); }
            remove { Tree.RemoveListener(Path, false, value); }
        }
    }

    public sealed class DataSnapshot
    {
        readonly object node;

        internal DataSnapshot(string key, object node) { Key = key; this.node = node; }

        public string Key { get; private set; }

        /// <summary>Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool or null, as the SDK gives.</summary>
        public object Value { get { return Tree.Export(node); } }
    }

    public sealed class MutableData
    {
        internal object Node;

        internal MutableData(object node) { Node = node; }

        public object Value
        {
            get { return Tree.Export(Node); }
            set { Node = Tree.Normalize(value); }
        }
    }

    public sealed class TransactionResult
    {
        internal MutableData Data;
        internal bool Aborted;

        public static TransactionResult Success(MutableData resultData) { return new TransactionResult { Data = resultData }; }
        public static TransactionResult Abort() { return new TransactionResult { Aborted = true }; }
    }

    public sealed class DatabaseError
    {
        public string Message { get; internal set; }
    }

    public sealed class ChildChangedEventArgs : EventArgs
    {
        internal ChildChangedEventArgs(DataSnapshot snapshot) { Snapshot = snapshot; }

        public DataSnapshot Snapshot { get; private set; }
        /// <summary>
        /// This is always null in this stub; the SDK sets it when a listener is cancelled, for
        /// example when the database rules deny the read.
        /// </summary>
        public DatabaseError DatabaseError { get { return null; } }
    }

    /// <summary>
    /// The tree: objects are Dictionary&lt;string, object&gt; (arrays are kept as objects with index keys, as the
    /// server does), leaves are long, double, string or bool. Empty objects do not exist.
    /// </summary>
    internal static class Tree
    {
        sealed class Listener
        {
            public string[] Path;
            public bool Added;
            public EventHandler<ChildChangedEventArgs> Handler;
            public DatabaseReference Sender;
        }

        static object root;
        static string loadedFile;
        static string loadedStamp;
        static readonly List<Listener> listeners = new List<Listener>();

        static string FilePath()
        {
            string path = Environment.GetEnvironmentVariable("GAME_FIREBASE_DB");
            if (string.IsNullOrEmpty(path)) path = System.IO.Path.Combine(Application.persistentDataPath, "firebase-db.json");
            return path;
        }

        // Rereads the tree when the file setting has changed (the old tree's listeners go with it) or
        // when the file was changed or removed by someone else since this tree last read or wrote it.
        static void EnsureLoaded()
        {
            string file = FilePath();
            if (file == loadedFile && Stamp(file) == loadedStamp) return;
            if (file != loadedFile) listeners.Clear();
            loadedFile = file;
            string source = File.Exists(file) ? file : SeedPath();
            root = source != null ? FromJson(File.ReadAllText(source)) : null;
            loadedStamp = Stamp(file);
        }

        static string Stamp(string file)
        {
            FileInfo info = new FileInfo(file);
            return info.Exists ? info.LastWriteTimeUtc.Ticks + ":" + info.Length : "none";
        }

        static string SeedPath()
        {
            string dir = System.IO.Path.GetDirectoryName(typeof(Tree).Assembly.Location);
            foreach (string d in new[] { dir, AppContext.BaseDirectory })
            {
                if (string.IsNullOrEmpty(d)) continue;
                string p = System.IO.Path.Combine(d, "Firebase", "seed.json");
                if (File.Exists(p)) return p;
            }
            return null;
        }

        static void Save()
        {
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(loadedFile));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            object value = Export(root) ?? new Dictionary<string, object>();
            File.WriteAllText(loadedFile, JsonConvert.SerializeObject(value, Formatting.Indented));
            loadedStamp = Stamp(loadedFile);
        }

        internal static string[] Split(string path)
        {
            return (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal static object Get(string[] path)
        {
            EnsureLoaded();
            object node = root;
            foreach (string key in path)
            {
                Dictionary<string, object> dict = node as Dictionary<string, object>;
                if (dict == null || !dict.TryGetValue(key, out node)) return null;
            }
            return node;
        }

        internal static DataSnapshot Snapshot(string[] path)
        {
            return new DataSnapshot(path.Length == 0 ? null : path[path.Length - 1], Copy(Get(path)));
        }

        internal static void Write(string[] path, object node)
        {
            EnsureLoaded();
            // The children of every listened path that the write touches, before and after.
            List<Listener> touched = listeners.FindAll(l => IsPrefix(l.Path, path) || IsPrefix(path, l.Path));
            Dictionary<string, Dictionary<string, object>> before = new Dictionary<string, Dictionary<string, object>>();
            foreach (Listener l in touched)
            {
                string k = string.Join("/", l.Path);
                if (!before.ContainsKey(k)) before[k] = Children(Copy(Get(l.Path)));
            }

            root = SetIn(root, path, 0, node);
            Save();

            foreach (Listener l in touched)
            {
                Dictionary<string, object> old = before[string.Join("/", l.Path)];
                foreach (KeyValuePair<string, object> child in Children(Get(l.Path)))
                {
                    object was;
                    bool existed = old.TryGetValue(child.Key, out was);
                    if (l.Added ? existed : (!existed || DeepEqual(was, child.Value))) continue;
                    Raise(l, child.Key, child.Value);
                }
            }
        }

        static object SetIn(object node, string[] path, int i, object value)
        {
            if (i == path.Length) return value;
            Dictionary<string, object> dict = node as Dictionary<string, object> ?? new Dictionary<string, object>();
            object child;
            dict.TryGetValue(path[i], out child);
            object updated = SetIn(child, path, i + 1, value);
            if (updated == null) dict.Remove(path[i]);
            else dict[path[i]] = updated;
            return dict.Count == 0 ? null : dict;
        }

        internal static void AddListener(DatabaseReference reference, bool added, EventHandler<ChildChangedEventArgs> handler)
        {
            if (handler == null) return;
            EnsureLoaded();
            Listener l = new Listener { Path = reference.Path, Added = added, Handler = handler, Sender = reference };
            listeners.Add(l);
            if (added)
                foreach (KeyValuePair<string, object> child in Children(Copy(Get(l.Path))))
                    Raise(l, child.Key, child.Value);
        }

        internal static void RemoveListener(string[] path, bool added, EventHandler<ChildChangedEventArgs> handler)
        {
            EnsureLoaded();
            int i = listeners.FindIndex(l => l.Added == added && l.Handler == handler && string.Join("/", l.Path) == string.Join("/", path));
            if (i >= 0) listeners.RemoveAt(i);
        }

        static void Raise(Listener l, string key, object node)
        {
            try { l.Handler(l.Sender, new ChildChangedEventArgs(new DataSnapshot(key, Copy(node)))); }
            catch (Exception e) { Debug.LogError("Exception in a database event handler: " + e); }
        }

        static bool IsPrefix(string[] prefix, string[] path)
        {
            if (prefix.Length > path.Length) return false;
            for (int i = 0; i < prefix.Length; i++) if (prefix[i] != path[i]) return false;
            return true;
        }

        // The children of a node in the server's key order (a leaf has none).
        static Dictionary<string, object> Children(object node)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            Dictionary<string, object> dict = node as Dictionary<string, object>;
            if (dict == null) return result;
            List<string> keys = new List<string>(dict.Keys);
            keys.Sort(CompareKeys);
            foreach (string k in keys) result[k] = dict[k];
            return result;
        }

        // Integer keys first, in numeric order, then the others in string order.
        static int CompareKeys(string a, string b)
        {
            long ia, ib;
            bool na = IntKey(a, out ia), nb = IntKey(b, out ib);
            if (na && nb) return ia.CompareTo(ib);
            if (na != nb) return na ? -1 : 1;
            return string.CompareOrdinal(a, b);
        }

        static bool IntKey(string key, out long value)
        {
            value = 0;
            if (key.Length == 0 || key.Length > 11 || (key.Length > 1 && (key[0] == '0' || key.StartsWith("-0")))) return false;
            return long.TryParse(key, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value)
                && value >= int.MinValue && value <= int.MaxValue;
        }

        static bool DeepEqual(object a, object b)
        {
            Dictionary<string, object> da = a as Dictionary<string, object>, db = b as Dictionary<string, object>;
            if (da == null || db == null) return Equals(a, b);
            if (da.Count != db.Count) return false;
            foreach (KeyValuePair<string, object> p in da)
            {
                object other;
                if (!db.TryGetValue(p.Key, out other) || !DeepEqual(p.Value, other)) return false;
            }
            return true;
        }

        internal static object Copy(object node)
        {
            Dictionary<string, object> dict = node as Dictionary<string, object>;
            if (dict == null) return node;
            Dictionary<string, object> copy = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> p in dict) copy[p.Key] = Copy(p.Value);
            return copy;
        }

        // The value as the SDK hands it out: an object whose keys are mostly 0..n-1 becomes a List<object>.
        internal static object Export(object node)
        {
            Dictionary<string, object> dict = node as Dictionary<string, object>;
            if (dict == null) return node;
            long max = -1;
            bool array = true;
            foreach (string k in dict.Keys)
            {
                long i;
                if (!IntKey(k, out i) || i < 0) { array = false; break; }
                if (i > max) max = i;
            }
            if (array && max < 2L * dict.Count)
            {
                List<object> list = new List<object>();
                for (long i = 0; i <= max; i++)
                {
                    object v;
                    list.Add(dict.TryGetValue(i.ToString(CultureInfo.InvariantCulture), out v) ? Export(v) : null);
                }
                return list;
            }
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> p in Children(dict)) result[p.Key] = Export(p.Value);
            return result;
        }

        // A value the game passes, as a tree node; null values and empty objects vanish.
        internal static object Normalize(object value)
        {
            if (value == null || value is string || value is bool) return value;
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (value is ulong || value is float || value is double || value is decimal)
                return Number(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            Dictionary<string, object> dict = new Dictionary<string, object>();
            if (value is IDictionary map)
            {
                foreach (DictionaryEntry e in map)
                {
                    object v = Normalize(e.Value);
                    if (v != null) dict[Convert.ToString(e.Key, CultureInfo.InvariantCulture)] = v;
                }
            }
            else if (value is IEnumerable items)
            {
                int i = 0;
                foreach (object item in items)
                {
                    object v = Normalize(item);
                    if (v != null) dict[i.ToString(CultureInfo.InvariantCulture)] = v;
                    i++;
                }
            }
            else throw new ArgumentException("Invalid type " + value.GetType() + " for a database value.");
            return dict.Count == 0 ? null : dict;
        }

        // Whole numbers come back as long, as from the server.
        static object Number(double d)
        {
            if (Math.Floor(d) == d && d >= long.MinValue && d < long.MaxValue) return (long)d;
            return d;
        }

        internal static object FromJson(string json)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                return FromToken(JToken.ReadFrom(reader));
        }

        static object FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                {
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties())
                    {
                        object v = FromToken(p.Value);
                        if (v != null) dict[p.Name] = v;
                    }
                    return dict.Count == 0 ? null : dict;
                }
                case JTokenType.Array:
                {
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    int i = 0;
                    foreach (JToken item in (JArray)token)
                    {
                        object v = FromToken(item);
                        if (v != null) dict[i.ToString(CultureInfo.InvariantCulture)] = v;
                        i++;
                    }
                    return dict.Count == 0 ? null : dict;
                }
                case JTokenType.Integer:
                    object n = ((JValue)token).Value;
                    return n is long ? n : Number(Convert.ToDouble(n, CultureInfo.InvariantCulture));
                case JTokenType.Float: return Number((double)token);
                case JTokenType.String: return (string)token;
                case JTokenType.Boolean: return (bool)token;
                case JTokenType.Null:
                case JTokenType.Undefined: return null;
                default: return token.ToString();
            }
        }
    }
}
