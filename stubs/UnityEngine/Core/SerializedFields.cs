// Stand-in for the Unity engine: the engine's field rules for serialization (public or [SerializeField], not [NonSerialized]).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(ValueType);
        }

        static bool HasSerializeField(FieldInfo f)
        {
            foreach (object a in f.GetCustomAttributes(false))
            {
                string n = a.GetType().Name;
                if (n == "SerializeField" || n == "SerializeFieldAttribute") return true;
            }
            return false;
        }

        // The fields the engine serializes, from the base class down.
        internal static FieldInfo[] Of(Type type)
        {
            lock (cache)
            {
                FieldInfo[] r;
                if (cache.TryGetValue(type, out r)) return r;
                List<Type> chain = new List<Type>();
                for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType) chain.Insert(0, t);
                List<FieldInfo> list = new List<FieldInfo>();
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerialized(f)) list.Add(f);
                r = list.ToArray();
                cache[type] = r;
                return r;
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            if (!(f.IsPublic || HasSerializeField(f))) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            // Arrays and lists whose elements are themselves arrays or lists pass here, though
            // Unity does not serialize such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsGenericType && !t.IsValueType) return t.IsSerializable && t.Namespace != null && !t.Namespace.StartsWith("System");
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsSerializable;
        }
    }
}
