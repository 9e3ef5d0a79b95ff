/*
 * Shows the skin cards the player owns for one weapon and routes clicks on them through a small
 * state machine. The deck calls TellInfo with a weapon type. Idle hands that type to Builder,
 * which clears the container, creates one card per owned skin, records the weapon in
 * CurrentWeaponType and returns to Idle. A card click passes that card's skin data to the current
 * state. Idle then moves to OnItemSelect, which asks the parent composite to add a detailed card.
 * Init must run first, because every entry point does nothing while _currState is null.
 */
using Database;
using Database.Utils;
using static Database.WeaponSkinsDatabase;
using eSavca.StateMachine;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using Factory;
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkin;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkinDetailed;
using MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.SkinsTag.States;
using System;
using UnityEngine;
using UnityEngine.UI;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.SkinsTag {
    public class STag : ACompositeObj, IStateObject<IBase_STag> {
        #region MEMBERS ..............................................................

        #region WagonPanel REQUIRMENTS............
        /// <summary>
        /// Parent for the skin card objects; RemoveAll empties it after dropping the cards.
        /// </summary>
        [SerializeField]
        private Transform _itemsContainer;
        #endregion

        #region State System REQUIRMENTS............
        private IBase_STag _currState;
        private IBase_STag _prevState;
        #endregion
        

        #endregion

        #region METHODS..............................................................


        #region GETTERS/SETTERS/PROPS ............
        

        public IBase_STag CurrentState { get => _currState; set => _currState = value; }
        public IBase_STag PreviousState { get => _prevState; set => _prevState = value; }
        
        protected internal Transform ItemsContainer {
            get {
                return _itemsContainer;
            }
        }
        /// <summary>
        /// Builder sets this on each rebuild, and OnItemSelect and ReBuild read it; until the first
        /// rebuild it holds default(WeaponType).
        /// </summary>
        protected internal WeaponType CurrentWeaponType {
            get; set;
        }

        #endregion



        public override void Init() {
            base.Init();
            Idle idle = new Idle(this);
            Builder builder = new Builder(this);
            OnItemSelect onItemSelect = new OnItemSelect(this);
            // Only Idle can move to another state; Builder and OnItemSelect can only go back to
            // Idle.
            idle.AvailableStates = new ABase_STag[] { builder, onItemSelect };
            builder.AvailableStates = new ABase_STag[] { idle };
            onItemSelect.AvailableStates = new ABase_STag[] { idle };
            _currState = idle;
            _currState.Enable();
        }
        public override void TellInfo(WagonItemEventTypes infoType, Pack pack,
            AElementalObj ignoreItem) {
            switch (infoType) {
                // The first parameter is the weapon type chosen in the weapon list; whether a
                // rebuild happens depends on the current state.
                case WagonItemEventTypes.OnSelect:
                    if (_currState != null) {
                        _currState.ReBuild((WeaponType)pack.Parameters[0]);
                    }
                    break;
            }
        }
        public override void Add(AElementalObj item, Pack data) {
            base.Add(item, data);
            // Only packs without Parameters get parented, zeroed and wired to a click; any other
            // pack is registered by base.Add alone.
            if (data.Parameters == null) {
                item.transform.SetParent(ItemsContainer);
                item.transform.localPosition = Vector3.zero;
                // The listener captures the item; RemoveAll detaches it again so a dropped card no
                // longer calls OnCardClick.
                item.GetComponent<Button>().onClick.AddListener(() => {
                    OnCardClick(((SkinCard)item).SkinData);
                });
                return;
            }
            
        }
        public override void RemoveAll() {
            if (GetItemsCount() == 0) return;

            // Each non-null item loses its click listeners, and the empty catch keeps one failing
            // item from stopping the pass; the delegate returns false for null entries and true
            // otherwise.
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

        private void OnCardClick(SkinsStruct? skinData) {
            if (_currState != null) {
                _currState.OnSelectCard((SkinsStruct)skinData);
            }
        }
        /// <summary>
        /// Rebuilds for the weapon Builder last recorded, so the same weapon's skins are shown
        /// again.
        /// </summary>
        public void ReBuild() {
            if(_currState != null) {
                _currState.ReBuild(CurrentWeaponType);
            }
        }









        #endregion
    }
}
