// Stand-in for the DragonBones runtime: an armature with its slots (each a display object that draws nothing) and its animation.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class Armature
    {
        private readonly List<Slot> _slots = new List<Slot>();
        private readonly ArmatureData _data;
        internal readonly UnityArmatureComponent proxy;

        internal Armature(string name, ArmatureData data, UnityArmatureComponent proxy)
        {
            this.name = name;
            _data = data;
            this.proxy = proxy;
            animation = new Animation(this, data);
            if (data != null)
                foreach (string slotName in data.slotNames)
                {
                    Slot slot = new Slot(slotName, this);
                    Vector3 position;
                    if (data.slotPositions.TryGetValue(slotName, out position))
                        ((GameObject)slot.display).transform.localPosition = position;
                    _slots.Add(slot);
                }
        }

        internal string name { get; private set; }

        /// <summary>The armature's GameObject.</summary>
        public object display { get { return proxy.gameObject; } }

        public Animation animation { get; private set; }

        /// <summary>
        /// The slot of that name. An armature built without data has whatever slots are asked for:
        /// a missing one is made on first request.
        /// </summary>
        public Slot GetSlot(string name)
        {
            Slot slot = _slots.Find(s => s.name == name);
            if (slot == null && _data == null)
            {
                slot = new Slot(name, this);
                _slots.Add(slot);
            }
            return slot;
        }

        public List<Slot> GetSlots()
        {
            return _slots;
        }
    }

    public class Slot
    {
        private Armature _childArmature;

        internal Slot(string name, Armature armature)
        {
            this.name = name;
            GameObject go = new GameObject(name);
            go.transform.SetParent(armature.proxy.transform, false);
            display = go;
        }

        public string name { get; private set; }

        /// <summary>The slot's GameObject; a child armature hangs under it.</summary>
        public object display { get; private set; }

        /// <summary>Setting it hangs the armature's GameObject under this slot and destroys the one it replaces.</summary>
        public Armature childArmature
        {
            get { return _childArmature; }
            set
            {
                if (_childArmature == value)
                    return;
                if (_childArmature != null && _childArmature.proxy != null)
                    Object.Destroy(_childArmature.proxy.gameObject);
                _childArmature = value;
                if (value != null)
                    value.proxy.transform.SetParent(((GameObject)display).transform, false);
            }
        }
    }
}
