/*
 * Fight button with a one-shot press. Awake builds an idle and a pressed state and starts in idle,
 * and mouse presses are forwarded to the current state. The first press moves to Pressed, which
 * shows the pressed look and raises a button-down event. Pressed does not handle further presses,
 * so the button fires once.
 */
using eSavca.StateMachine;
using eSavca.Observer.Unity;
using MainMenu.Submenu.Home.Btns.States;
using UnityEngine;

namespace MainMenu.Submenu.Home.Btns
{
    public class FightBtn : EMonoBehaviour, IStateObject<IBase_FightBtn>
    {
        [SerializeField]
        GameObject _unPressed;

        [SerializeField]
        GameObject _pressed;

        internal protected GameObject UnPressGO
        {
            get { return _unPressed; }
        }

        internal protected GameObject PressedGO
        {
            get { return _pressed; }
        }

        public bool UseLobby = true;

        IBase_FightBtn _currState;
        IBase_FightBtn _prevState;

        /// <summary>
        /// I N I T
        /// </summary>
        private void Awake()
        {
            // Constructing Pressed hides the pressed look, so only the unpressed object shows once
            // Idle is enabled.
            Idle lobbyIdleState = new Idle(this);
            Pressed lobbyPressedState = new Pressed(this);

            lobbyIdleState.AvailableStates = new ABase_FightBtn[]
			    {
				    lobbyPressedState
			        };

            lobbyPressedState.AvailableStates = null;

            _currState = lobbyIdleState;
            _currState.Enable();
        }


        /// <summary>
        /// ROOT
        /// </summary>
        private void OnMouseDown()
        {
            if (_currState != null)
                _currState.OnPress();
        }

        public IBase_FightBtn CurrentState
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
        public IBase_FightBtn PreviousState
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
    }
}
