/*
 * Makes a clickable menu button whose behaviour is a four-state machine. Awake builds Idle,
 * MoveOut, Pressed and MoveIn, wires which states each may move to, and enters either Pressed or
 * Idle. Mouse presses and outside unpress requests go to whichever state is current, and that
 * state moves the button and raises its events.
 */
using UnityEngine;
using eSavca.StateMachine;
using eSavca.Observer;
using eSavca.Observer.Unity;
using Utils;
using MainMenu.MenuBtn.States;

namespace MainMenu.MenuBtn {
    public class MenuBtn : EMonoBehaviour, IStateObject<IBtnBaseBehaviour> {
        [SerializeField]
        private Vector2                     _idlePos;

        [SerializeField]
        private Vector2                      _pressedPos;

        [SerializeField]
        private bool                        _isSelectedInitial;

        [SerializeField]
        private MenuBtnType                 _type;

        private IBtnBaseBehaviour           _currState;

        private IBtnBaseBehaviour           _prevState;

        // IStateObject
        public bool                         IsSelected => _currState is Pressed;

        public IBtnBaseBehaviour            CurrentState { get => _currState; set => _currState = value; }

        public IBtnBaseBehaviour            PreviousState { get => _prevState; set => _prevState = value; }

        private void Awake() {
            var idleState    = new Idle(this, _idlePos);
            var moveOutState = new MoveOut(this, _pressedPos);
            var pressedState = new Pressed(this, _pressedPos, _type);
            var moveInState  = new MoveIn(this, _idlePos);

            idleState.AvailableStates = new ABtnBaseBehaviour[] { moveOutState };
            moveOutState.AvailableStates = new ABtnBaseBehaviour[] { moveInState, pressedState };
            pressedState.AvailableStates = new ABtnBaseBehaviour[] { moveInState };
            moveInState.AvailableStates = new ABtnBaseBehaviour[] { idleState };

            // The cast lets the conditional choose between two state types. Starting in Pressed
            // skips the slide-out animation entirely.
            _currState = _isSelectedInitial ? pressedState : (IBtnBaseBehaviour)idleState;
            _currState.Enable();
        }

        public void                         OnMouseDown() {
            // The null-conditional is there because _currState is only assigned in Awake.
            _currState?.OnClick();
        }

        public void                         Unpress() {
            _currState?.UnPress();
        }
    }
}
