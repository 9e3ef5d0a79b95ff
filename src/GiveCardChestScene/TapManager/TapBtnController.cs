/*
 * Owner of the tap button's state machine. Init creates four states and chains them in a loop:
 * Idle, BuildingOnStage, AwatingTap, Hiding and back to Idle. It then enables Idle. Update feeds
 * each frame to the current state, and BringBtnToState forwards a title to it. Process_End events
 * raised by the states are dispatched through this component.
 */
using eSavca.Observer.Unity;
using UnityEngine;

namespace GiveCardChestScene.TapManager
{
    public class TapBtnController : EMonoBehaviour, eSavca.StateMachine.IStateObject<States.IBase_tapCtrl>
    {
        private States.IBase_tapCtrl _currState;
        private States.IBase_tapCtrl _prevState;

        #region [..IStateObject prop..]

        public States.IBase_tapCtrl CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        public States.IBase_tapCtrl PreviousState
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


        #endregion

        [SerializeField]
        private GameObject _btnGO;

        [SerializeField]
        private TextMesh _btnTitleField;

        /// <summary>
        /// Exposed so the states can scale the button and set its text.
        /// </summary>
        protected internal GameObject BtnGO { get { return _btnGO; } }
        protected internal TextMesh BtnTitleField { get { return _btnTitleField; } }

        public void Init()
        {
            var idle = new States.Idle(this);
            var building = new States.BuildingOnStage(this);
            var awatingTap = new States.AwatingTap(this);
            var hiding = new States.Hiding(this);

            idle.AvailableStates = new States.ABase_tapCtrl[] { building };
            building.AvailableStates = new States.ABase_tapCtrl[] { awatingTap };
            awatingTap.AvailableStates = new States.ABase_tapCtrl[] { hiding };
            hiding.AvailableStates = new States.ABase_tapCtrl[] { idle };

            _currState = idle;
            // Init must run before the button is used. Until then the null checks below make
            // BringBtnToState and Update do nothing.
            _currState.Enable();
        }

        public void BringBtnToState(string titleBtn)
        {
            // Only Idle overrides BringItToStage, so a title sent while the button is showing or
            // hiding is dropped.
            if(_currState != null)
                _currState.BringItToStage(titleBtn);
        }

        private void Update()
        {
            if (_currState != null)
                _currState.OnFrameUpdate();
        }
    }
}
