/*
 * Gives each Photon behaviour subclass a lazily resolved shared instance.
 */
using Photon;
using UnityEngine;

namespace Utils.Singletons
{
    /// <summary>
    /// Abstract generic singleton base class for PUN simple use.
    /// </summary>
    public abstract class SingletonPhotonPunBehaviour<T> : Photon.PunBehaviour where T : Photon.PunBehaviour
    {
        protected static T instance;

        /// <summary>
        /// This checks only the cached field; unlike Instance, it never searches for or creates an
        /// object.
        /// </summary>
        public static bool Exist
        {
            get { return instance != null; }
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }

                // If no object of type T exists in the scene, a new GameObject named after T's
                // full type name is created with T attached.
                if (instance == null || !instance.gameObject)
                {
                    var go = new GameObject(typeof(T).FullName, new System.Type[] { typeof(T) });
                    instance = go.GetComponent<T>();
                }

                return instance;
            }
        }
    }
}
