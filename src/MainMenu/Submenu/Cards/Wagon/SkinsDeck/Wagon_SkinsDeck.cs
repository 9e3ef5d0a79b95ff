/*
 * Skins panel that holds the weapon list (WTag) and the skin list (STag) as children of one
 * composite. Start registers and initialises both, then runs the Builder state, which rebuilds the
 * weapon list. When the weapon list reports OnSelect, OnEventHandler calls TellInfo with the
 * weapon type at Parameters[0] and the sender as ignoreItem, the shape STag.TellInfo reads. Other
 * child events fall through to the base handler.
 */
using eSavca.StateMachine;
using MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.SkinsTag;
using MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.WeaponTag;
using MainMenu.Submenu.Cards.Wagon.SkinsDeck.States;
using eSavca.Observer;
using UnityEngine;
using MainMenu.Submenu.Cards.Wagon.CORE;
using Database.PlayerData;
using eSavca.Utils.Singletons;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck {
    public class Wagon_SkinsDeck : WagonPanel, IStateObject<IBase_WagonSkins>  {
        #region MEMBERS ..............................................................
        #region State System REQUIRMENTS............
        private IBase_WagonSkins _currState;
        private IBase_WagonSkins _prevState;
        #endregion
        
        #region WagonSkins REQUIRMENTS............
        [SerializeField]
        private WTag _wTag;
        [SerializeField]
        private STag _sTag;
        #endregion

        #endregion

        #region METHODS ..............................................................

        #region GETTERS/SETTERS/PROPS ............
        public IBase_WagonSkins CurrentState { get => _currState; set => _currState = value; }
        public IBase_WagonSkins PreviousState { get => _prevState; set => _prevState = value; }


        protected internal WTag WTag {
            get {
                return _wTag;
            }
        }
        protected internal STag STag {
            get {
                return _sTag;
            }
        }
        #endregion
        protected override void Start() {
            base.Start();


            // Add calls Init on each child, so both state machines exist before Builder calls
            // WTag.ReBuildAll below.
            Add(_wTag);
            Add(_sTag);

            Idle idle = new Idle(this);
            Builder builder = new Builder(this);
            idle.AvailableStates = new ABase_WagonSkins[] { builder };
            builder.AvailableStates = new ABase_WagonSkins[] { idle };
            // Starting in Builder rather than Idle builds the lists as soon as the panel starts.
            _currState = builder;
            _currState.Enable();
        }

        #region ACOpositeObj REQUIRMENTS.....................
        public override void Add(AElementalObj item, Pack data = default) {
            base.Add(item, data);
            item.Init();
            // Items added with Parameters are moved under CanvasParentTransform; the two tags,
            // added with default, stay where they are.
            if (data.Parameters != null) {
                item.GetComponent<RectTransform>().
                     SetParent(CanvasParentTransform);
                item.transform.localPosition = Vector3.zero;
            }
        }

        public override void RemoveAll() {
            // The children are cleared first, each with its own listener clean-up, before the base
            // removal.
            _wTag.RemoveAll();
            _sTag.RemoveAll();
            base.RemoveAll();
        }
        #endregion

        public override void OnWagonFocus() {
            base.OnWagonFocus();
        }
        public override void OnWagonUnFocus() {
            base.OnWagonUnFocus();
        }

        public override void ResetWagon() {
            base.ResetWagon();
            // Rebuilds the skin list for the weapon it last showed and refreshes the selected
            // weapon card.
            _sTag.ReBuild();
            _wTag.UpdateCurrentSelected();
        }
        public override void OnEventHandler(object sender, ERespond e) {
            switch ((DispatchedType)e.EnumType) {
                case DispatchedType.CompositeCall_OnChildAction:
                    Pack childPack = (Pack)e.Data;
                    WagonItemEventTypes infoType = (WagonItemEventTypes)childPack.Parameters[0];
                    switch (infoType) {
                        case WagonItemEventTypes.OnSelect:
                           // Parameters[1] is the weapon type sent by WTag's Idle; it moves to
                           // index 0, and the handler returns without calling the base.
                           TellInfo(WagonItemEventTypes.OnSelect, 
                                new Pack{ 
                                    Parameters = new object[] { childPack.Parameters[1]} }, (AElementalObj)sender);
                            return;
                    }
                    // Other event types, such as the swipe pause requests sent on WTag drags, end
                    // up in base.OnEventHandler.
                    break;

            }
            base.OnEventHandler(sender, e);
        }
        #endregion
    }
}
