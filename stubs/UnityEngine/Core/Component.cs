// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started, enabledCalled;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner == null ? null : owner.tr; } }
        public override string name { get { return owner == null ? base.name : owner.name; } set { if (owner != null) owner.name = value; else base.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
    }

    public partial class Behaviour : Component
    {
        bool enabledFlag = true;
        internal bool enabledRaw { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                // On a destroyed component the new value is stored and no message is sent, where
                // Unity throws a MissingReferenceException instead.
                if (owner != null && !destroyed) EngineLoop.EnabledChanged(this);
            }
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner == null || !owner.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName)
        {
            object r = EngineLoop.Invoke(this, methodName, new object[0]);
            IEnumerator e = r as IEnumerator;
            if (e == null || owner == null || !owner.activeInHierarchy) return null;
            return Coroutines.Start(this, e, methodName);
        }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }
    }
}
