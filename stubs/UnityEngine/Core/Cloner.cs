// Stand-in for the Unity engine: what Object.Instantiate does - clones a hierarchy and copies its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public partial class Object
    {
        internal Object ShallowCopy()
        {
            Object o = (Object)MemberwiseClone();
            o.NewId();
            o.destroyed = false;
            return o;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject;
            if ((object)srcRoot == null && original is Component) srcRoot = ((Component)original).gameObject;
            if ((object)srcRoot == null)
            {
                // An object outside any hierarchy is copied with MemberwiseClone in this stub, so
                // all its fields, non-serialized ones included, keep the original's values, unlike
                // Unity, which copies only serialized fields.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            GameObject root = CloneTree(srcRoot, map, created);
            root.name = srcRoot.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in new List<KeyValuePair<Object, Object>>(map))
            {
                Component src = p.Key as Component;
                if ((object)src == null || src is Transform) continue;
                CopyFields(src, p.Value, src.GetType(), map, 0);
            }

            Transform rt = root.tr;
            Vector3 wp = srcRoot.tr.position; Quaternion wr = srcRoot.tr.rotation;
            if ((object)parent != null)
            {
                rt.parentTr = parent;
                parent.children.Add(rt);
            }
            if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation ?? Quaternion.identity; }
            else if ((object)parent == null || worldPositionStays) { rt.position = wp; rt.rotation = wr; }

            foreach (GameObject go in created) EngineLoop.AddObject(go);
            EngineLoop.Activated(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> created)
        {
            GameObject go = new GameObject(src.name, src.tr.GetType(), false);
            created.Add(go);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfFlag = src.activeSelfFlag;
            go.tr.CopyLocal(src.tr);
            map[src] = go;
            map[src.tr] = go.tr;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = go;
                go.components.Add(n);
                map[c] = n;
                if (c is Behaviour) ((Behaviour)n).enabledRaw = ((Behaviour)c).enabledRaw;
            }
            foreach (Transform ch in src.tr.children)
            {
                GameObject cg = CloneTree(ch.owner, map, created);
                cg.tr.parentTr = go.tr;
                go.tr.children.Add(cg.tr);
            }
            return go;
        }

        // The engine's own components (stand-ins keep their values in plain fields) are copied whole; scripts by the engine's rules.
        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && (t.Namespace ?? "").StartsWith("UnityEngine");
        }

        static IEnumerable<FieldInfo> FieldsToCopy(Type type)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !SerializedFields.IsEngineBase(t) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (IsEngineType(t) || SerializedFields.IsSerialized(f)) list.Add(f);
                }
            return list;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in FieldsToCopy(type))
            {
                object v = f.GetValue(src);
                bool keep;
                object c = CopyValue(v, f.FieldType, map, depth, out keep);
                if (!keep) f.SetValue(dst, c);
            }
        }

        // Copies one value: objects of the cloned tree are remapped, lists and serializable classes copied, other classes left as built.
        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out bool keep)
        {
            keep = false;
            if (v == null) return null;
            Object uo = v as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object m;
                return map.TryGetValue(uo, out m) ? m : uo;
            }
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType || v is Delegate) return v;
            if (depth > 10) { keep = true; return null; }
            if (vt.IsArray)
            {
                Array a = (Array)v;
                Array r = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), vt.GetElementType(), map, depth + 1, out bool k), i);
                return r;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v;
                IList r = (IList)Activator.CreateInstance(vt);
                foreach (object e in l) r.Add(CopyValue(e, vt.GetGenericArguments()[0], map, depth + 1, out bool k));
                return r;
            }
            if (vt.IsSerializable && !(vt.Namespace ?? "").StartsWith("System"))
            {
                object n;
                try { n = Activator.CreateInstance(vt, true); }
                catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(vt); }
                CopyFields(v, n, vt, map, depth + 1);
                return n;
            }
            keep = true;
            return null;
        }
    }
}
