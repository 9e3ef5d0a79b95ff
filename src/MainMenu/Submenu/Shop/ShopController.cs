/*
 * Runs the shop screen as a state machine and holds the scene references its states work on. Init,
 * called from Awake, builds five states that share this controller and sets which states each may
 * move to. It then enables the gold and crystals state first. OnOpen and OnClose forward to the
 * current state, which picks the next state, and they also drive _status. While the shop is open,
 * _status lets Update poll the in-app purchaser until it reports ready, then deactivates the
 * blockers once.
 */
using System.Collections.Generic;
using UnityEngine;
using MainMenu.Submenu.Shop.States;
using MainMenu.Submenu.Shop.Components;
using eSavca.Observer;
using eSavca.EventSystem.Streams;
using eSavca.Observer.Unity;
using Utils.SomeHeplers;
using eSavca.Observer.EventComponents;
using eSavca.StateMachine;
using eSavca.Utils;
using InApp;

namespace MainMenu.Submenu.Shop
{
    public class ShopController : MonoBehaviour, IStateObject<IBase_ShopCtrl>
    {
        /// <summary>
        /// The state machine reads and writes these through CurrentState and PreviousState, while
        /// Init sets the first value directly.
        /// </summary>
        private IBase_ShopCtrl _currState, _prevState;

        [SerializeField]
        private List<ShopItem> _shopItems;
        [SerializeField]
        private List<ShopItem> _chestItems;
        [SerializeField]
        private List<Blocker> _blockers;
        [SerializeField]
        private SimpleButton _chestTag;
        [SerializeField]
        private SimpleButton _backArrow;
        [SerializeField]
        private GameObject _chestsCollection;
        [SerializeField]
        private GameObject _goldAndCrystalsCollection;

        //0 - closed, 1 - opened, 2 - opened and stopped update
        private int _status = 0;

        #region Interface

        public IBase_ShopCtrl CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        public IBase_ShopCtrl PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// These getters expose the serialized references to the state classes, which subscribe to
        /// the items and buttons and move the two collections.
        /// </summary>
        protected internal List<ShopItem> ShopItems
        {
            get { return _shopItems; }
        }

        protected internal List<ShopItem> ChestItems
        {
            get { return _chestItems; }
        }

        protected internal SimpleButton ChestTag
        {
            get { return _chestTag; }
        }

        protected internal SimpleButton BackArrow
        {
            get { return _backArrow; }
        }

        protected internal GameObject ChestCollection
        {
            get { return _chestsCollection; }
        }

        protected internal GameObject GoldCrystalsCollection
        {
            get { return _goldAndCrystalsCollection; }
        }

        #endregion

        #region Initialization

        private void Awake()
        {
            Init();
        }

        #endregion

        #region MonoBehaviour

        private void Update()
        {
            // Polling runs only in status 1, and status 2 is never left, so the blockers are
            // deactivated at most once per controller.
            if (_status == 0 || _status == 2) return;

            if (Purchaser.Instance.IsInitialized())
            {
                _blockers.Each((blocker, count) => 
                {
                    blocker.Deactivate();
                });

                _status = 2; //To break update
            }
        }

        #endregion

        #region Privates

        private void Init()
        {
            GoldAndCrystals goldAndCrystalsState = new GoldAndCrystals(this);
            Chests chestState = new Chests(this);
            TransToChest transToChestState = new TransToChest(this);
            TransToGoldAndCrystals transToGoldAndCrystalsState = new TransToGoldAndCrystals(this);
            Closet closetState = new Closet(this);
            
            // Each state may move only to the states listed for it, and Closet leads only to
            // GoldAndCrystals, so reopening the shop starts on the gold and crystals page.
            goldAndCrystalsState.AvailableStates = new ABase_ShopCtrl[] { transToChestState, closetState };
            chestState.AvailableStates = new ABase_ShopCtrl[] { transToGoldAndCrystalsState, closetState };
            transToChestState.AvailableStates = new ABase_ShopCtrl[] { chestState, closetState };
            transToGoldAndCrystalsState.AvailableStates = new ABase_ShopCtrl[] { goldAndCrystalsState, closetState };
            closetState.AvailableStates = new ABase_ShopCtrl[] { goldAndCrystalsState };

            // The first state is set and enabled directly, without a transition, so its listeners
            // are attached from Awake.
            _currState = goldAndCrystalsState;
            _currState.Enable();
        }

        #endregion

        #region Publics

        public void OnOpen()
        {
            // Only status 0 becomes 1, so opening after the purchaser became ready keeps status 2
            // and Update stays idle.
            if (_status == 0) _status = 1;
            if(_currState != null) _currState.DoOpen();
        }

        public void OnClose()
        {
            // Closing before the purchaser is ready stops polling until the next open, and status
            // 2 is kept.
            if (_status == 1) _status = 0;
            if (_currState != null) _currState.DoClose();
        }

        #endregion
    }
}
