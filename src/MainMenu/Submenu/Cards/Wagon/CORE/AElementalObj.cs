/*
 * Base element of the wagon tree, shared by leaves such as Card and by ACompositeObj. Each
 * operation is a no-op by default, so a leaf overrides only what it uses. The Unity event methods
 * are virtual, so subclasses extend them by calling base.
 */
using System;
using UnityEngine;
using eSavca.Observer.Unity;
using eSavca.Observer;

namespace MainMenu.Submenu.Cards.Wagon.CORE
{
    public abstract class AElementalObj : EMonoBehaviour
    {
        protected AElementalObj() { }
        public virtual void Init() { }
        public virtual void Add(AElementalObj item, Pack data) { }
        public virtual void Remove(AElementalObj item) { }
        public virtual void RemoveAll() { }
        public virtual void RemoveAll(Func<AElementalObj, bool> fAct) { }
        public virtual void TellInfo(WagonItemEventTypes infoType, Pack pack, AElementalObj ignoreItem) { }
        public virtual void FocusOn() { }
        public virtual void FocusOff() { }

        #region Event functions

        protected virtual void Awake() { }

        protected virtual void Start() { }

        protected virtual void Update() { }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        protected virtual void OnMouseDown() { }

        #endregion Event functions
    }
}
