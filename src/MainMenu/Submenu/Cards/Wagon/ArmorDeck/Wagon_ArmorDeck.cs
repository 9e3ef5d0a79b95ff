/*
 * Armor tab of the card wagon, driven by a two-state machine. Builder fills the deck from the
 * user's armor data, then Idle waits until a reset asks for a rebuild. Cards arrive through Add
 * and are placed either in the items container or on the canvas, depending on the pack they come
 * with.
 */
using UnityEngine;
using Factory;
using eSavca.Observer;
using Database;
using Database.PlayerData;
using Database.Utils;
using eSavca.Utils.Singletons;
using eSavca.Utils;
using Utils;
using MainMenu.Submenu.Cards.Wagon.ArmorDeck.States;
using MainMenu.Submenu.Cards.Wagon.CORE;

namespace MainMenu.Submenu.Cards.Wagon.ArmorDeck
{
    public class Wagon_ArmorDeck : WagonPanel, eSavca.StateMachine.IStateObject<IBase_ArmorDeck>
    {
        private IBase_ArmorDeck _currState;
        private IBase_ArmorDeck _prevState;

        public IBase_ArmorDeck CurrentState { get { return _currState; } set { _currState = value; } }
        public IBase_ArmorDeck PreviousState { get { return _prevState; } set { _prevState = value; } }

        protected override WagonTypes TypeWagon { get { return WagonTypes.Armors; } }

        [SerializeField] Transform _itemsContainer;
        protected internal Transform ItemsContainer { get { return _itemsContainer; } }

        protected override void Start()
        {
            base.Start();

            Builder builderState = new Builder(this);
            States.Idle idleState = new States.Idle(this);

            // Builder may only move to Idle, and Idle only to Builder.
            builderState.AvailableStates = new ABase_ArmorDeck[] { idleState };
            idleState.AvailableStates = new ABase_ArmorDeck[] { builderState };

            _currState = builderState;
            _currState.Enable();
        }

        public override void Add(AElementalObj item, Pack data)
        {
            base.Add(item, data);

            // A pack with null Parameters puts the item straight on the canvas parent, centered at
            // the local origin; any other pack, such as Builder's Vector3.zero one, puts it in the
            // items container.
            if (data.Parameters == null)
            {
                item.GetComponent<RectTransform>().SetParent(CanvasParentTransform);
                item.transform.localPosition = Vector3.zero;
            }
            else
            {
                item.GetComponent<RectTransform>().SetParent(_itemsContainer);
            }
        }

        public override void RemoveAll()
        {
            // The base call handles the item list first, then the container's content is cleared.
            base.RemoveAll();

            _itemsContainer.ClearContainer();
        }

        public override void OnWagonFocus()
        {
            base.OnWagonFocus();
        }

        public override void OnWagonUnFocus()
        {
            base.OnWagonUnFocus();
        }

        public override void ResetWagon()
        {
            base.ResetWagon();

            // In Idle this starts a full rebuild; nothing happens before Start has set a state.
            if (_currState != null) _currState.Rebuild();
        }
    }
}
