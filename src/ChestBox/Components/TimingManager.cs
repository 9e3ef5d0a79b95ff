/*
 * Owns the countdown display for one chest and runs it through three states. Init must come first:
 * it builds the idle, timing and time-over states and enables idle with the maximum seconds.
 * UpdateData and Wipe are forwarded to the current state and do nothing before Init. Idle moves to
 * Timing on the first update, and a wipe moves either state to TimeOver. The states write to the
 * clock object and text field exposed here.
 */
using eSavca.Observer;
using eSavca.StateMachine;
using ChestBox.Components.States;
using UnityEngine;

namespace ChestBox.Components
{
    public class TimingManager : MonoBehaviour, IStateObject<IBase_TimingMan>
    {
        [SerializeField]
        GameObject _clockObj;

        [SerializeField]
        TextMesh _timeField;


        IBase_TimingMan _currState;
        IBase_TimingMan _prevState;


        internal protected GameObject ClockObj { get { return _clockObj; } }

        internal protected TextMesh TimeField { get { return _timeField; } }


        public IBase_TimingMan CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }
        public IBase_TimingMan PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }


        public void Init(int maxSeconds)
        {
            Idle idleState = new Idle(this);
            Timing timingState = new Timing(this);
            TimeOver timeOverState = new TimeOver(this);

            // Idle may go to Timing or straight to TimeOver. Timing may only go to TimeOver, which
            // lists nothing.
            idleState.AvailableStates = new ABase_TimingMan[]
            {
                timingState,
                timeOverState
            };

            timingState.AvailableStates = new ABase_TimingMan[]
                {
                    timeOverState
                };

            timeOverState.AvailableStates = null;

            _currState = idleState;
            // The maximum seconds are carried in a Pack as a boxed int, which Idle.Enabled
            // unboxes.
            _currState.Enable(new Pack { Parameters = new object[] { maxSeconds } });
        }


        public void UpdateData(float timeCounter)
        {
            if (_currState != null)
                _currState.UpdateTimerData(timeCounter);
        }

        public void Wipe()
        {
            if (_currState != null)
                _currState.DoWipe();
        }
    }

}
