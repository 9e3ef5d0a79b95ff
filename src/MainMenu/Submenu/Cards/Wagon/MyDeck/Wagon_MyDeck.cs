/*
 * Wagon panel that holds the player's weapon cards and armor card and runs the deck state machine.
 * Add parents each card either to the cards container at a predefined position or to the canvas at
 * its origin. Child events drive swapping: the first card to request a switch is remembered, and
 * the second one triggers the swap through the current state. Start creates the states and builds
 * the deck; ResetWagon asks the state to rebuild.
 */
using Database.PlayerData;
using eSavca.Observer;
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.MyDeck.States;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.MyDeck
{
    using eSavca.StateMachine;
    using ItemCard;

    /// <summary>
    /// This wagoon contains weapon cards and armor card.
    /// </summary>
    public class Wagon_MyDeck : WagonPanel, IStateObject<IBase_MyDeck>
    {
        #region EDITOR DATA
        [SerializeField]
        private Text _wagonTitle;
        [SerializeField]
        private Transform _cardsContainer;
        /// <summary>
        /// Local positions for cards: indices 0–3 on the upper row are the weapon slots, and index
        /// 4 on the lower row holds the armor card.
        /// </summary>
        [SerializeField]
        private Vector3[] _posCards = new Vector3[]
        {
        new Vector3(-3.93f, 1.6f),
        new Vector3(-1.26f, 1.6f),
        new Vector3(1.38f, 1.6f),
        new Vector3(4.04f, 1.6f),
        new Vector3(4.04f, -1.84f),
        new Vector3(-1.26f, -1.84f),
        new Vector3(1.38f, -1.84f),
        new Vector3(4.04f, -1.84f)
        };
        #endregion

        #region  GET PROPERTY
        protected override WagonTypes TypeWagon { get { return WagonTypes.MyDeck; } }
        public Vector3[] PredefinedPosCards { get { return _posCards; } }
        #endregion

        #region PRIVATE FIELDS
        /// <summary>
        /// The card that started a switch, kept until a second card ends it.
        /// </summary>
        Card _cardToSwitch;
        #endregion

        public override void Add(AElementalObj item, Pack data)
        {
            base.Add(item, data);
            // No parameters means no position was given, so the item goes to the canvas at its
            // origin; otherwise the first parameter is the Vector3 position inside the cards
            // container.
            if ((object[]) data.Parameters == null)
            {
                item.GetComponent<RectTransform>().SetParent(CanvasParentTransform);
                item.transform.localPosition = Vector3.zero;
            }
            else
            {
                item.GetComponent<RectTransform>().SetParent(_cardsContainer);
                item.transform.localPosition = (Vector3)((object[])data.Parameters)[0];
            }
        }
        public override void RemoveAll()
        {
            base.RemoveAll();
            // Clears the container's children as well, since Add parents cards there.
            Utils.Utils.ClearContainer(_cardsContainer);
        }
        public override void ResetWagon()
        {
            base.ResetWagon();
            // Only Idle reacts to Rebuild, so a reset during building or a swap animation does
            // nothing.
            if (_currState != null)
                _currState.Rebuild();
        }

        public override void OnEventHandler(object sender, ERespond e)
        {
            base.OnEventHandler(sender, e);
            switch ((DispatchedType)(object)e.EnumType)
            {
                case DispatchedType.CompositeCall_OnChildAction:
                    WagonItemEventTypes eventType = (WagonItemEventTypes)((object[])((Pack)e.Data).Parameters)[0];
                    switch (eventType)
                    {
                        case WagonItemEventTypes.OnSwitchCall_Init:
                            // The sender is stored as the first card, and every child is told
                            // which card is switching.
                            _cardToSwitch = (Card)sender;
                            TellInfo(WagonItemEventTypes.ReplaceStateOn, default(Pack), (Card)sender);
                            break;
                        case WagonItemEventTypes.OnSwitchCall_End:
                            TellInfo(WagonItemEventTypes.UnSelect, default(Pack), null);
                            // Uses the card stored at the earlier init event as the first card and
                            // the sender as the second; only Idle starts the swap.
                            _currState.DoSwitch(_cardToSwitch, (Card)sender);
                            break;
                    }
                    break;
            }
        }

        #region STATE MACHINE

        /// <summary>
        /// States are created in Start; before it runs there is no current state, which ResetWagon
        /// checks for.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            Builder __state_builer = new Builder(this);
            Idle __state_idle = new Idle(this);
            SwitchCards __state_switch = new SwitchCards(this);

            __state_builer.AvailableStates = new ABase_MyDeck[]
            {
                __state_idle
            };
            __state_idle.AvailableStates = new ABase_MyDeck[]
            {
                __state_switch,
                __state_builer
            };
            __state_switch.AvailableStates = new ABase_MyDeck[]
            {
                __state_builer
            };

            // Starting in Builder makes the deck fill itself as soon as the wagon starts.
            _currState = __state_builer;
            _currState.Enable();
        }

        public IBase_MyDeck CurrentState { get { return _currState; } set { _currState = value; } }
        public IBase_MyDeck PreviousState { get { return _prevState; } set { _prevState = value; } }
        IBase_MyDeck _currState;
        IBase_MyDeck _prevState;

        #endregion
    }
}
