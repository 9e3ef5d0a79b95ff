// Stand-in for the Unity engine: GameObject, its component list, activation and tags.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true;
        internal bool keptOnLoad;
        internal bool isAsset;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which rejects a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset) return false;
                for (Transform t = tr; t != null; t = t.parentTr) if (!t.owner.activeSelfFlag) return false;
                return true;
            }
        }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type tt = typeof(Transform);
            foreach (Type t in components) if (typeof(RectTransform).IsAssignableFrom(t)) tt = typeof(RectTransform);
            tr = (Transform)Activator.CreateInstance(tt, true);
            tr.owner = this;
            this.components.Add(tr);
            EngineLoop.AddObject(this);
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        // Creates a GameObject without its messages (used by cloning).
        internal GameObject(string name, Type transformType, bool register)
        {
            this.name = name;
            tr = (Transform)Activator.CreateInstance(transformType, true);
            tr.owner = this;
            components.Add(tr);
            if (register) EngineLoop.AddObject(this);
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) tr.ReplaceWith(new RectTransform());
                return tr;
            }
            AddRequired(type);
            if (NeedsRectTransform(type) && !(tr is RectTransform)) tr.ReplaceWith(new RectTransform());
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (activeInHierarchy) EngineLoop.Activate(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        void AddRequired(Type type)
        {
            foreach (object a in type.GetCustomAttributes(true))
            {
                string n = a.GetType().Name;
                if (n != "RequireComponent" && n != "RequireComponentAttribute") continue;
                foreach (FieldInfo f in a.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    if (f.FieldType == typeof(Type)) AddIfMissing((Type)f.GetValue(a));
                foreach (PropertyInfo p in a.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    if (p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0 && p.CanRead) AddIfMissing((Type)p.GetValue(a));
            }
        }
        void AddIfMissing(Type t)
        {
            if (t == null || t.IsAbstract || t.IsInterface || !typeof(Component).IsAssignableFrom(t)) return;
            if (GetComponent(t) == null) AddComponent(t);
        }
        /// <summary>
        /// Any type in UnityEngine.UI or UnityEngine.EventSystems, or deriving from one, gets a
        /// RectTransform, so an EventSystem gets one too, unlike Unity, which adds it only where
        /// RequireComponent asks.
        /// </summary>
        static bool NeedsRectTransform(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                string ns = t.Namespace ?? "";
                if (ns == "UnityEngine.UI" || ns == "UnityEngine.EventSystems") return true;
            }
            return false;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type)
        {
            List<Component> l = new List<Component>();
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }
        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T) l.Add((T)(object)c);
            return l.ToArray();
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform ch in tr.children.ToArray())
            {
                c = ch.owner.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> l = new List<Component>();
            CollectInChildren(type, includeInactive, l);
            return l.ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> l = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, l);
            T[] r = new T[l.Count];
            for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i];
            return r;
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> l)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
            foreach (Transform ch in tr.children.ToArray()) ch.owner.CollectInChildren(type, includeInactive, l);
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            EngineLoop.ActivationChanged(this, was);
        }
    }
}
