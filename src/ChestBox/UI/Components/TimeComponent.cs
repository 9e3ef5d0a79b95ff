/*
 * Drives a timer text field through three states built in Awake: Idle, CountDown and TimeIsUp.
 * Init restarts the timer through the current state, and each frame is forwarded to that state's
 * update. Disabling the object forces a stop, which returns CountDown to Idle.
 */
using eSavca.Observer;
using eSavca.Observer.Unity;
using eSavca.StateMachine;

using UnityEngine;
using UnityEngine.UI;

namespace ChestBox.UI.Components
{
    public class TimeComponent : EMonoBehaviour, IStateObject<States.IBase_Timing>
    {
		[SerializeField]
		private Text _timeField;
		protected internal Text TimeField => _timeField;

		private States.IBase_Timing _currState;
		public States.IBase_Timing CurrentState {
			get => _currState;
			set => _currState = value;
		}
		private States.IBase_Timing _prevState;
		public States.IBase_Timing PreviousState {
			get => _prevState;
			set => _prevState = value;
		}

		public void Init(int seconds)
		{
			// If Init is called before Awake has run, it does nothing, because no state exists
			// yet.
			if (_currState != null)
				_currState.RestartTimer(seconds);
		}

		private void Awake()
		{
			States.Idle idle = new States.Idle(this);
			States.CountDown countdown = new States.CountDown(this);
			States.TimeIsUp timeIsOut = new States.TimeIsUp(this);

			// Idle links only to CountDown, CountDown links to TimeIsUp and Idle, and TimeIsUp
			// links to Idle. These links match the GotoState calls each state makes.
			idle.AvailableStates = new States.ABase_Timing[]{countdown};
			countdown.AvailableStates = new States.ABase_Timing[]{timeIsOut, idle};
			timeIsOut.AvailableStates = new States.ABase_Timing[]{idle};

			_currState = idle;
			_currState.Enable();
		}

		private void Update()
		{
			if (_currState != null)
				_currState.OnFrameUpdate();
		}

		private void OnEnable()
		{
			
		}

		private void OnDisable()
		{
			if (_currState != null)
				_currState.ForceStopTimer();
		}
    }
}
