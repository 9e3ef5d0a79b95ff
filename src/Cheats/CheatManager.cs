/*
 * Runs cheat input as a small state machine. Start builds the four states once, sets the states
 * each one lists as next, and enables the idle state for the platform. Update then passes every
 * frame to whichever state is current. On Android the chain is Idle, then OnCheatCall, then
 * CheatParse. On other platforms IdlePC leads straight to CheatParse. CheatParse lists both idle
 * states, so it can return to either one.
 */
using Cheats.States;
using eSavca.StateMachine;
using UnityEngine;

namespace Cheats
{
    /// <summary>
    /// Owner of the cheat states: waits for the four-touch gesture (Android) or typed text plus Return
    /// (other platforms), then parses and applies the code.
    /// </summary>
    public class CheatManager : MonoBehaviour, IStateObject<IBase_CheatManager>
    {
        private IBase_CheatManager _currState;
        public IBase_CheatManager CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        private IBase_CheatManager _prevState;
        public IBase_CheatManager PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }

        void Start()
        {
            Idle idleState = new Idle(this);
            IdlePC idlePcState = new IdlePC(this);
            OnCheatCall cheatCallState = new OnCheatCall(this);
            CheatParse cheatParseState = new CheatParse(this);

            idleState.AvailableStates = new ABase_CheatManager[] { cheatCallState };
            idlePcState.AvailableStates = new ABase_CheatManager[] { cheatParseState };
            cheatCallState.AvailableStates = new ABase_CheatManager[] { cheatParseState };
            cheatParseState.AvailableStates = new ABase_CheatManager[] { idleState, idlePcState };

            // The cast gives both branches of the conditional the type IBase_CheatManager. Without
            // it, Idle and IdlePC share no type the compiler can pick.
            _currState = Application.platform == RuntimePlatform.Android ? (IBase_CheatManager)idleState : idlePcState;
            _currState.Enable();
        }

        void Update()
        {
            if (_currState != null)
            {
                _currState.OnFrameUpdate();
            }
        }
    }
}
