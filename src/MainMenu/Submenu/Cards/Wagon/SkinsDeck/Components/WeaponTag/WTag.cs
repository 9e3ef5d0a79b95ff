/*
 * Shows the weapons that have a set skin as clickable cards with a movable selector, and tells its
 * parent which weapon is selected. A state machine built in Init drives it. ReBuildAll makes Idle
 * start Builder, which fills the cards and goes through OnItemSelect back to Idle. Card clicks and
 * UpdateCurrentSelected go to Idle, which moves on to OnItemSelect or OnItemChange. Drag start and
 * end are forwarded to the parent as pause and unpause requests for the swipe system. Init must
 * run before ReBuildAll, because every entry point does nothing while _currState is null.
 */
using Database.PlayerData;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using eSavca.Observer;
using Factory;
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkin;
using MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.WeaponTag.States;
using System;
using UnityEngine;
using UnityEngine.UI;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.WeaponTag {
    public class WTag : ACompositeObj, IStateObject<IBase_WTag> {
        #region MEMBERS ..............................................................

        #region WagonPanel REQUIRMENTS............
        [SerializeField]
        private Transform _itemsContainer;
        /// <summary>
        /// Prefab for the selector; one instance is made on demand and moved between cards.
        /// </summary>
        [SerializeField]
        private GameObject _selectorPref;
        private GameObject _selectorObj;
        #endregion

        #region State System REQUIRMENTS............
        private IBase_WTag _currState;
        private IBase_WTag _prevState;
        #endregion

        #endregion

        #region METHODS .............................................................

        #region GETTERS/SETTERS/PROPS ............
        public IBase_WTag CurrentState { get => _currState; set => _currState = value; }
        public IBase_WTag PreviousState { get => _prevState; set => _prevState = value; }
        protected internal Transform ItemsContainer {
            get {
                return _itemsContainer;
            }
        }
        protected internal GameObject SelectorObj {
            get {
                // Unity's null check is also true once the object has been destroyed, so a new
                // selector is made in that case too.
                if (_selectorObj == null) {
                    _selectorObj = Instantiate(_selectorPref);
                }
                return _selectorObj;
            }
        }
        #endregion
        

        #region STATEOBJECT REQUIRMENTS .........................
        public override void Init() {
            Idle idle = new Idle(this);
            Builder builder = new Builder(this);
            OnItemSelect onItemSelect = new OnItemSelect(this);
            OnItemChange onItemChange = new OnItemChange(this);
            // Idle is the hub: Builder can only go to OnItemSelect, and OnItemSelect and
            // OnItemChange can only return to Idle.
            idle.AvailableStates = new ABase_WTag[] { builder, onItemSelect, onItemChange };
            builder.AvailableStates = new ABase_WTag[] { onItemSelect };
            onItemSelect.AvailableStates = new ABase_WTag[] { idle };
            onItemChange.AvailableStates = new ABase_WTag[] { idle };
            _currState = idle;
            _currState.Enable();
        }
        public override void Add(AElementalObj item, Pack data) {
            base.Add(item, data);
            // Unlike STag.Add, every item is parented and wired here, whatever the pack holds.
            item.transform.SetParent(ItemsContainer);
            item.transform.localPosition = Vector3.zero;
            item.GetComponent<Button>().onClick.AddListener(() => {
                // Idle compares this card index with its selected index.
                OnCardClick(((SkinCard)item).CardIndex);
            });
        }
        public override void RemoveAll() {
            if (GetItemsCount() == 0) return;

            // Detaches the listeners Add attached. The empty catch keeps one failing item from
            // stopping the rest, and null entries return false.
            base.RemoveAll(delegate (AElementalObj elemItem) {
                if (elemItem == null) { return false; }
                try {
                    Button button = elemItem.GetComponent<Button>();
                    if (button != null) {
                        button.onClick.RemoveAllListeners();
                    }
                }
                catch (Exception) { }
                return true;
            });
            base.RemoveAll();
            Utils.Utils.ClearContainer(ItemsContainer);
        }
        public override void TellInfo(WagonItemEventTypes infoType, Pack pack, AElementalObj ignoreItem) {
            switch (infoType) {
                case WagonItemEventTypes.OnSelect:
                    Debug.Log("ON SELECT (WTAG)");
                    break;
            }
        }

        protected override void OnEnable() {
            base.OnEnable();
        }
        protected override void OnDisable() {
            base.OnDisable();
        }

        #endregion




        private void OnCardClick(int index) {
            if (_currState != null) {
                _currState.OnSelectCard(index);
            }

        }

        public void ReBuildAll() {
            if (_currState != null) {
                _currState.ReBuild();
            }
        }
        /// <summary>
        /// Sent as CompositeCall_OnChildAction; the deck's handler intercepts only OnSelect, so
        /// these reach its base handler.
        /// </summary>
        public void OnDragStart() {
            base.DispatchEvent(new ERespond(DispatchedType.CompositeCall_OnChildAction,
                    new Pack {
                        Parameters = new object[] { WagonItemEventTypes.Call_Pause_SwipeSys }
                    }));
        }
        public void OnDragEnd() {
            base.DispatchEvent(new ERespond(DispatchedType.CompositeCall_OnChildAction,
                    new Pack {
                        Parameters = new object[] { WagonItemEventTypes.Call_UnPause_SwipeSys }
                    }));
        }
        /// <summary>
        /// Only Idle reacts, passing its selected index to OnItemChange so that card is refreshed.
        /// </summary>
        public void UpdateCurrentSelected() {
            if (_currState != null) {
                _currState.OnSelectedChange();
            }
        }

        #endregion
    }
}
