using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>The small reflection and object-building helpers that the scene and prefab builders of the tests share.</summary>
    public static class SceneParts
    {
        /// <summary>A field of the target's type or of a base type (private ones too).</summary>
        static FieldInfo Field(Type type, string field)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(type.Name, field);
        }

        /// <summary>Fills a serialized field (private ones of base classes too) as the scene or prefab file would.</summary>
        public static void Set(object target, string field, object value)
        {
            Field(target.GetType(), field).SetValue(target, value);
        }

        public static object Get(object target, string field)
        {
            return Field(target.GetType(), field).GetValue(target);
        }

        /// <summary>The text that a Text field shows.</summary>
        public static string Shown(object target, string field) { return ((Text)Get(target, field)).text; }

        /// <summary>An array for a field of type's that holds private serializable structs: each row gives a struct's fields as name, value pairs.</summary>
        public static Array Rows(Type type, string field, params object[][] rows)
        {
            Type st = Field(type, field).FieldType.GetElementType();
            Array arr = Array.CreateInstance(st, rows.Length);
            for (int i = 0; i < rows.Length; i++)
            {
                object s = Activator.CreateInstance(st);
                for (int k = 0; k < rows[i].Length; k += 2)
                    st.GetField((string)rows[i][k]).SetValue(s, rows[i][k + 1]);
                arr.SetValue(s, i);
            }
            return arr;
        }

        /// <summary>Fills an array field of private serializable structs: each row gives the struct's fields as name, value pairs.</summary>
        public static void Structs(object target, string field, params object[][] rows)
        {
            Set(target, field, Rows(target.GetType(), field, rows));
        }

        public static GameObject Child(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Child(name, parent).AddComponent<T>();
        }

        /// <summary>An inactive object, under parent if one is given.</summary>
        public static GameObject Inactive(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent);
            return go;
        }

        /// <summary>A MySceneLoader on go, with its viewer and dark cover as children.</summary>
        public static MySceneLoader Loader(GameObject go)
        {
            MySceneLoader loader = go.AddComponent<MySceneLoader>();
            Set(loader, "_loaderViewer", Child("Viewer", go.transform));
            Set(loader, "_darkCover", Add<Image>("Cover", go.transform));
            return loader;
        }
    }
}
