// Stand-in for the maker's library (eSavca): the event dispatcher as a Unity component.
using System;
using eSavca.Observer;

namespace eSavca.Observer.Unity
{
    /// <summary>
    /// A MonoBehaviour with listeners, dispatching like EObject. It declares no Unity messages, so
    /// subclasses keep their own Awake/Start/Update/OnEnable/OnDisable.
    /// </summary>
    public class EMonoBehaviour : UnityEngine.MonoBehaviour
    {
        [NonSerialized]
        private EventHandler<ERespond> _listeners;

        public void AddEventListener(EventHandler<ERespond> handler)
        {
            _listeners += handler;
        }

        public void RemoveEventListener(EventHandler<ERespond> handler)
        {
            _listeners -= handler;
        }

        public void DispatchEvent(ERespond e)
        {
            EventHandler<ERespond> snapshot = _listeners;
            if (snapshot != null)
                snapshot(this, e);
        }
    }

    /// <summary>An inspector decoration drawn above a field; it does nothing here.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SeparatorAttribute : Attribute
    {
        public SeparatorAttribute(string text)
        {
        }
    }
}
