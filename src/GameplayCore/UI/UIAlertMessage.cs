/*
 * Alert message view with a two-state machine, Idle and ShowMessage, built in Awake so it exists
 * before OnEnable subscribes to the game stream. On each global alert event, the current state is
 * reset first and then given the new pack. In ShowMessage the reset stops the running tweens and
 * goes to Idle, so a new message cuts off the one already shown.
 */
using eSavca.EventSystem;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using eSavca.StateMachine;
using GameplayCore.UI.States;
using UnityEngine;
using UnityEngine.UI;

namespace GameplayCore.UI
{
    public class UIAlertMessage : MonoBehaviour, IStateObject<IBase_AlertMsg>
    {
        [SerializeField]
        private Text _textField;

        /// <summary>
        /// Protected internal so the alert states can show, fill and recolor the text.
        /// </summary>
        protected internal Text TextField { get { return _textField; } }

        private IBase_AlertMsg _currState;
        public IBase_AlertMsg CurrentState  {
            get { return _currState; }
            set {_currState = value; }
        }

        private IBase_AlertMsg _prevState;
        public IBase_AlertMsg PreviousState {
            get { return _prevState; }
            set { _prevState = value; }
        }

        // Use this for initialization
        void Awake ()
        {
            Idle idleState = new Idle(this);
            ShowMessage showMsgState = new ShowMessage(this);
            idleState.AvailableStates = new ABase_AlertMsg[] {showMsgState};
            showMsgState.AvailableStates = new ABase_AlertMsg[] { idleState };
            this._currState = idleState;
            this._currState.Enable();
        }

        void OnEnable()
        {
            GameStream<DispatchedType>.AddEventListener(DispatchedType.Global_UI_AlertMsg, OnStreamEvent);
        }

        void OnDisable()
        {
            GameStream<DispatchedType>.RemoveEventListener(DispatchedType.Global_UI_AlertMsg, OnStreamEvent);
        }

        private void OnStreamEvent(BaseEvent e)
        {
            // The event data must be a Pack in the form ShowMessage reads: a string, then an
            // optional float fade time.
            Pack data = (Pack)((StreamEvent)e).Data;
            DispatchedType messageType = (DispatchedType) e.Type;
            switch (messageType)
            {
                case DispatchedType.Global_UI_AlertMsg:
                    // Null only if an event arrives before Awake has built the states.
                    if (_currState != null)
                    {
                        _currState.ResetSystem();
                        _currState.ShowMsg(data);
                    }

                    break;
            }
        }
    }
}
