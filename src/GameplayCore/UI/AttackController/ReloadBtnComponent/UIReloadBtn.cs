/*
 * Reload button view that owns a two-state machine, Idle and Reloading, built in Start with each
 * state listing the other as its only available state. Update forwards each frame to the current
 * state. The public Reloading and ReloadEnd methods, wired to UI events in the editor, pass the
 * event to the current state, which decides whether to switch. That makes a repeated reload start
 * while already reloading, or a reload end while idle, do nothing.
 */
using eSavca.StateMachine;
using GameplayCore.UI.AttackController.ReloadBtnComponent.States;
using UnityEngine;
using UnityEngine.UI;

namespace GameplayCore.UI.AttackController.ReloadBtnComponent
{

    public class UIReloadBtn : MonoBehaviour, IStateObject<IBasicBtnState>
    {
        [SerializeField]
        private Button _btn;
        [SerializeField]
        private Image _arrowReload;

        public Button Btn { get { return _btn; } }

        private IBasicBtnState _currState;
        public IBasicBtnState CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        private IBasicBtnState _prevState;
        public IBasicBtnState PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }

        // Use this for initialization
        void Start () {
            Idle idleState = new Idle(this);
            Reloading reloadState = new Reloading( this, _arrowReload );
            // Each state's AvailableStates holds only the other state, matching the single
            // GotoState call each one makes.
            idleState.AvailableStates = new ABasicBtnState[] {reloadState};
            reloadState.AvailableStates = new ABasicBtnState[] { idleState };
            this._currState = idleState;
            // Enable is called directly on the starting state, since no transition leads into it.
            this._currState.Enable();
        }
	
        // Update is called once per frame
        void Update()
        {
            // _currState stays null until Start has run, so frames before that are skipped.
            if (_currState != null)
            {
                _currState.OnFrameUpdate();
            }
        }


        #region Handle UI Events From Editor

        public void Reloading()
        {
            _currState.OnReloading();
        }

        public void ReloadEnd()
        {
            _currState.OnReloadingEnd();
        }
        #endregion
    }
}
