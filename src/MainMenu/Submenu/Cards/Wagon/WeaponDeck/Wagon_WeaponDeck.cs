/*
 * Weapon wagon that keeps its card list through a two-state loop. Start creates Builder and Idle
 * and enables Builder to fill the list, after which Builder moves to Idle. A reset from WagonPanel
 * unselects the children and asks the current state to rebuild, which only Idle acts on. Add and
 * RemoveAll extend the composite's versions to place the card objects in the UI.
 */
using Database;
using Database.PlayerData;
using Database.Utils;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using Factory;
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.WeaponDeck.States;
using UnityEngine;
using Utils;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.Wagon.WeaponDeck
{
    public class Wagon_WeaponDeck : WagonPanel, IStateObject<IBase_WeaponDeck>
    {
        IBase_WeaponDeck _currState;
        IBase_WeaponDeck _prevState;
        
        [SerializeField]
        Transform _itemsContainer;


        protected override WagonTypes TypeWagon
        {
            get { return WagonTypes.Weapons; }
        }

        internal protected Transform ItemsContainer
        {
            get { return _itemsContainer; }
        }

        public IBase_WeaponDeck CurrentState
        {
            get
            {
                return _currState;
            }
            set
            {
                _currState = value;
            }
        }
        public IBase_WeaponDeck PreviousState
        {
            get
            {
                return _prevState;
            }
            set
            {
                _prevState = value;
            }
        }
        /// <summary>
        ///  I N I T
        /// </summary>
        protected override void Start()
        {
            base.Start();

            Builder builderState = new Builder(this);
            Idle idleState = new Idle(this);

            builderState.AvailableStates = new ABase_WeaponDeck[]
			    {
					idleState
			    };

            idleState.AvailableStates = new ABase_WeaponDeck[]
			    {
				    builderState
			    };

            // Starting in Builder fills the list during Start, after base.Start has run.
            _currState = builderState;
            _currState.Enable();
        }
        /*
         * R O O T
         */

        public override void Add(AElementalObj item, Pack data)
        {
            base.Add(item, data);

            // A Pack with null Parameters puts the item on the canvas at its center. Builder
            // always passes an array, so its cards go into the items container.
            if (data.Parameters == null)
            {
                //record to show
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
            base.RemoveAll();

            // The base removal runs first, then the container's objects are cleared.
            _itemsContainer.ClearContainer();
        }

        #region S E R V I C E S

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

            // Before Start there is no state, so a reset at that point only unselects.
            if (_currState != null)
                _currState.Rebuild();
        }

        #endregion
    }

}
