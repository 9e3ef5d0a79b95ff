/*
 * A pressable button driven by three states that link in one loop: Idle, then Pressed, then Sleep,
 * then Idle again. Start builds the states, links them and enables Idle. Unity mouse callbacks are
 * forwarded to whichever state is current. A press goes to the down handler, and leaving the
 * button or releasing it goes to the up handler. The two properties expose the current and
 * previous state to the state objects.
 */
using MainMenu.Submenu.SettingMenu.States;
using eSavca.Observer.Unity;
using eSavca.StateMachine;
using UnityEngine;
using eSavca.Observer;

namespace MainMenu.Submenu.SettingMenu
{
    public class SettingsBtn : EMonoBehaviour, IStateObject<IBase_SettBtn>
    {
        private IBase_SettBtn _currState;
        private IBase_SettBtn _prevState;

        private void Start()
        {
            var idle = new Idle(this);
            var pressed = new Pressed(this);
            var sleep = new Sleep(this);

            // Each state lists exactly one next state, which gives the single Idle→Pressed→Sleep
            // loop.
            idle.AvailableStates = new ABase_SettingBtn[] { pressed };
            pressed.AvailableStates = new ABase_SettingBtn[] { sleep };
            sleep.AvailableStates = new ABase_SettingBtn[] { idle };

            _currState = idle;
            _currState.Enable();
        }


        private void OnMouseDown()
        {
            // The null check covers mouse events that arrive before Start has created the states.
            if (_currState != null)
                _currState.OnMouseDownHandler();
        }

        /// <summary>
        /// Moving the pointer off the button counts as a release, so a press that is dragged off
        /// still reaches Pressed's up handler and dispatches the click.
        /// </summary>
        private void OnMouseExit()
        {
            if (_currState != null)
                _currState.OnMouseUpHandler();
        }


        private void OnMouseUp()
        {
            if(_currState != null)
                _currState.OnMouseUpHandler();
        }

        private void OnMouseUpAsButton()
        {
            if(_currState != null)
                _currState.OnMouseUpHandler();
        }

        public IBase_SettBtn CurrentState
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

        public IBase_SettBtn PreviousState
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
