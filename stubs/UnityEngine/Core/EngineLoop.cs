// Stand-in for the Unity engine: the frame loop (the host's entry), messages by name, activation and destruction.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        class PendingDestroy { public Object obj; public float time; public int frame; }
        static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        internal static bool inFrame;
        static float fixedAccumulator;

        // ---- host entry points ----

        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(p => p.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Registers a prefab (an asset: it gets no messages, is not in the scene and is cloned active).
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefabs[path] = prefab;
            MarkAsset(prefab);
            // An inactive prefab is switched on here, so its clones start active, whereas Unity
            // gives a clone the prefab's own activeSelf.
            prefab.activeSelfFlag = true;
        }
        static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Transform ch in go.tr.children) MarkAsset(ch.owner);
        }
        internal static GameObject FindPrefab(string path)
        {
            GameObject go;
            return prefabs.TryGetValue(path, out go) && go != null ? go : null;
        }

        internal static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.enabled) list.Add(mb);
                }
            }
            return list;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.tr.parentTr == null) DestroyNow(go);
            objects.Clear();
            pendingDestroys.Clear();
            Coroutines.running.Clear();
            SceneManager.ResetState();
            Resources.ClearCache();
            Time.ResetClock();
            fixedAccumulator = 0f;
            inFrame = false;
        }

        public static void Frame(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                RunStarts();
                fixedAccumulator += Time.deltaTime;
                int steps = 0;
                float dt = Time.deltaTime;
                while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps < 10)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    steps++;
                    Time.deltaTime = Time.fixedDeltaTime;
                    RunMessage("FixedUpdate");
                    Time.deltaTime = dt;
                }
                // At most ten FixedUpdate steps run in a frame and the time still owed is dropped,
                // where Unity limits the catch-up through Time.maximumDeltaTime instead.
                if (steps == 10) fixedAccumulator = 0f;
                RunMessage("Update");
                Coroutines.Run(false);
                RunMessage("LateUpdate");
                Coroutines.Run(true);
                RunDestroys();
                SceneManager.EndOfFrame();
                RunDestroys();
            }
            finally { inFrame = false; }
        }

        // ---- messages ----

        public static bool CallMessage(Component c, string name, params object[] args)
        {
            if ((object)c == null || c.destroyed) return false;
            return TryInvoke(c, name, args ?? new object[0], out object r);
        }

        public static bool CallMessage(GameObject go, string name, params object[] args)
        {
            if ((object)go == null || go.destroyed) return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && TryInvoke(c, name, args ?? new object[0], out object r)) any = true;
            return any;
        }

        internal static object Invoke(object target, string name, object[] args)
        {
            TryInvoke(target, name, args, out object r);
            return r;
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] found;
            lock (methodCache)
            {
                Dictionary<string, MethodInfo[]> byName;
                if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
                if (byName.TryGetValue(name, out found)) return found;
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters) list.Add(m);
                found = list.ToArray();
                byName[name] = found;
            }
            return found;
        }

        static bool TryInvoke(object target, string name, object[] args, out object result)
        {
            result = null;
            MethodInfo[] ms = Methods(target.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo pick = null;
            foreach (MethodInfo m in ms)
                if (m.GetParameters().Length == args.Length && ArgsFit(m, args)) { pick = m; break; }
            if (pick == null) foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) { pick = m; break; }
            if (pick == null) return false;
            try { result = pick.Invoke(target, pick.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }

        static bool ArgsFit(MethodInfo m, object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            for (int i = 0; i < ps.Length; i++)
                if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
            return true;
        }

        static bool HasMessage(Component c, string name) { return Methods(c.GetType(), name).Length > 0; }

        // ---- the object list ----

        internal static void AddObject(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> Roots()
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in objects) if (!go.destroyed && go.tr.parentTr == null) l.Add(go);
            return l;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> l = new List<Object>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) l.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
            }
            return l;
        }

        // ---- activation ----

        static bool IsMessageTarget(Component c) { return !(c is Transform); }

        // A component added to an active object, or an object that became active: Awake, then OnEnable.
        internal static void Activate(Component c)
        {
            if (c.destroyed || !IsMessageTarget(c)) return;
            if (!c.awoken)
            {
                c.awoken = true;
                CallMessage(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.destroyed && c.owner.activeInHierarchy && !c.enabledCalled)
            {
                c.enabledCalled = true;
                CallMessage(c, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                CallMessage(c, "OnDisable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) ActivateTree(go); else DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.activeSelfFlag || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Activate(c);
            }
            foreach (Transform ch in go.tr.children.ToArray()) ActivateTree(ch.owner);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Deactivate(c);
            Coroutines.StopFor(go);
            foreach (Transform ch in go.tr.children.ToArray()) DeactivateTree(ch.owner);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.owner.activeInHierarchy) return;
            if (b.enabled) Activate(b); else Deactivate(b);
        }

        // ---- Start, Update ----

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.destroyed || !go.activeInHierarchy) continue;
                    foreach (Component c in go.components.ToArray())
                    {
                        Behaviour b = c as Behaviour;
                        if (b == null || b.started || !b.awoken || b.destroyed || !b.enabled || !go.activeInHierarchy) continue;
                        b.started = true;
                        any = true;
                        CallMessage(b, "Start");
                    }
                }
                if (!any) return;
            }
        }

        static void RunMessage(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || !b.started || b.destroyed || !b.enabled || !go.activeInHierarchy) continue;
                    if (HasMessage(b, name)) CallMessage(b, name);
                }
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            foreach (PendingDestroy p in pendingDestroys)
                if (p.obj == (object)obj && p.time <= Time.time + delay) return;
            pendingDestroys.Add(new PendingDestroy { obj = obj, time = Time.time + delay, frame = Time.frameCount });
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy p in pendingDestroys.ToArray())
            {
                if (p.time > Time.time) continue;
                pendingDestroys.Remove(p);
                if (!p.obj.destroyed) DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null) { DestroyTree(go, true); return; }
            Component c = obj as Component;
            if ((object)c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                Deactivate(c);
                if (c.awoken) CallMessage(c, "OnDestroy");
                c.destroyed = true;
                c.owner.components.Remove(c);
                Coroutines.Stop(c as MonoBehaviour, x => true);
                return;
            }
            if (obj is ScriptableObject) CallMessage2(obj, "OnDestroy");
            obj.destroyed = true;
        }

        static void CallMessage2(object target, string name) { TryInvoke(target, name, new object[0], out object r); }

        static void DestroyTree(GameObject go, bool top)
        {
            if (go.destroyed) return;
            if (top && go.activeInHierarchy) DeactivateTree(go);
            foreach (Transform ch in go.tr.children.ToArray()) DestroyTree(ch.owner, false);
            foreach (Component c in go.components.ToArray())
                if (c.awoken && !c.destroyed) CallMessage(c, "OnDestroy");
            foreach (Component c in go.components.ToArray()) c.destroyed = true;
            Coroutines.StopFor(go);
            go.destroyed = true;
            if (top && go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
            objects.Remove(go);
        }

        internal static void DestroySceneRoots()
        {
            foreach (GameObject go in Roots())
                if (!go.keptOnLoad) DestroyTree(go, true);
        }

        // A clone's hierarchy enters the scene: Awake and OnEnable for its components.
        internal static void Activated(GameObject root)
        {
            if (root.activeInHierarchy) ActivateTree(root);
        }
    }
}
