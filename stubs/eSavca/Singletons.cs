// Stand-in for the maker's library (eSavca): lazy singletons for components and plain objects.
using eSavca.Observer;
using eSavca.Observer.Unity;
using UnityEngine;

namespace eSavca.Utils.Singletons
{
    /// <summary>
    /// Instance is the first object of type T found in the scene, kept while it lives (also when it is
    /// deactivated later), or a new GameObject with a T when there is none. Extra instances are left alone.
    /// </summary>
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get { return SingletonLookup.Get(ref _instance); }
        }
    }

    /// <summary>The same as SingletonMonoBehaviour, for a component with listeners.</summary>
    public abstract class SingletonEMonoBehaviour<T> : EMonoBehaviour where T : EMonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get { return SingletonLookup.Get(ref _instance); }
        }
    }

    /// <summary>A plain object made on first use and kept for the whole process.</summary>
    public abstract class SingletonObject<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new T();
                return _instance;
            }
        }
    }

    /// <summary>A plain object with listeners, made on first use and kept for the whole process.</summary>
    public abstract class SingletonEObject<T> : EObject where T : EObject, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new T();
                return _instance;
            }
        }
    }

    internal static class SingletonLookup
    {
        internal static T Get<T>(ref T cache) where T : MonoBehaviour
        {
            // Unity's == also reports a destroyed object as null.
            if (cache != null)
                return cache;
            // An active object first; else one that is inactive now.
            cache = Object.FindObjectOfType<T>();
            if (cache == null)
                cache = Object.FindObjectOfType<T>(true);
            if (cache != null)
                return cache;
            T made = new GameObject(typeof(T).FullName).AddComponent<T>();
            // The component's own Awake may already have read Instance and found it.
            if (cache == null)
                cache = made;
            return cache;
        }
    }
}
