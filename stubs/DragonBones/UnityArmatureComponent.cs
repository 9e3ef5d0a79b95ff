// Stand-in for the DragonBones runtime: the component that holds an armature, advances its animation each frame and sends its animation events to listeners; it draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        private readonly Dictionary<string, List<ListenerDelegate<EventObject>>> _listeners =
            new Dictionary<string, List<ListenerDelegate<EventObject>>>();
        private Armature _armature;

        /// <summary>Depth step between slots; held only.</summary>
        public float zSpace;

        /// <summary>The armature; a component added without one gets an empty armature named after its object.</summary>
        public Armature armature
        {
            get
            {
                if (_armature == null)
                    Build(gameObject.name, null);
                return _armature;
            }
        }

        public Animation animation { get { return armature.animation; } }

        internal void Build(string armatureName, ArmatureData data)
        {
            _armature = new Armature(armatureName, data, this);
        }

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            List<ListenerDelegate<EventObject>> list;
            if (!_listeners.TryGetValue(type, out list))
                _listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            list.Add(listener);
        }

        public void RemoveEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            List<ListenerDelegate<EventObject>> list;
            if (_listeners.TryGetValue(type, out list))
                list.Remove(listener);
        }

        internal void DispatchEvent(EventObject e)
        {
            List<ListenerDelegate<EventObject>> list;
            if (!_listeners.TryGetValue(e.type, out list))
                return;
            foreach (ListenerDelegate<EventObject> listener in list.ToArray())
                listener(e.type, e);
        }

        private void Update()
        {
            if (_armature != null)
                _armature.animation.AdvanceTime(Time.deltaTime);
        }
    }
}
