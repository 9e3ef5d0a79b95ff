/*
 * Drives a chest object through a small state machine. Init builds three states (idle, timing,
 * ready to open), links them one way, picks the starting state from the given mode and enables it.
 * After that, Unity's per-frame Update and mouse presses are forwarded to whichever state is
 * current. The states reach the chest's visuals, effects and timer through the internal
 * properties. TimeManager must be set before Init, as ChestSlot.AddChest does, or the timer is
 * skipped.
 */
using eSavca.Observer;
using eSavca.Observer.Unity;
using eSavca.StateMachine;
using eSavca.Utils.Behaviours;
using eSavca.Utils.Singletons;
using UnityEngine;
using ChestBox.Components;
using ChestBox.States;

namespace ChestBox
{
    public class Chest : EMonoBehaviour, IStateObject<IBase_ChestState>
    {
        [SerializeField]
        GameObject _lockerObj;

        [SerializeField]
        GameObject _closedChestObj;

        [SerializeField]
        GameObject _openedChestObj;

        [SerializeField]
        GameObject _fx_openChest;

        [SerializeField]
        GameObject _fx_treasure;
        
        internal protected GameObject LockerObj
        { get { return _lockerObj; } }

        internal protected GameObject ClosedChestObj
        { get { return _closedChestObj; } }

        internal protected GameObject OpenedChestObj
        { get { return _openedChestObj; } }

        internal protected GameObject FX_OpecChest
        { get { return _fx_openChest; } }

        internal protected GameObject FX_Treasure
        { get { return _fx_treasure; } }

        internal protected TimingManager TimeManager { get; set; }

        internal protected int SlotNr { get { return _slotNr; } }

        int _slotNr;
        IBase_ChestState _currState;
        IBase_ChestState _prevState;


        /// <summary>
        /// slotCount is stored as-is and exposed through SlotNr. secondToOpen goes both to the
        /// timer and to the idle state.
        /// </summary>
        public void Init(int secondToOpen, ChestModeType currMode, int slotCount)
        {
            _slotNr = slotCount;

            // A chest not yet placed in a slot has no TimingManager. Its timer then stays
            // uninitialised while the states are still built.
            if (TimeManager != null)
                TimeManager.Init(secondToOpen);

            Idle idleState = new Idle(this, secondToOpen);
            InTimingOpen timingState = new InTimingOpen(this);
            ReadyToOpen readyState = new ReadyToOpen(this);

            // Each state lists only the next step, forming the chain idle, timing, ready. Ready
            // lists none.
            idleState.AvailableStates = new ABase_ChestState[]
			    {
					timingState
			    };

            timingState.AvailableStates = new ABase_ChestState[]
			        {
					    readyState
			        };

            readyState.AvailableStates = null;

            // Maps a restored mode to its state. For example, TimingCountDown resumes directly in
            // the timing state without passing through idle. A mode not listed here leaves
            // _currState unchanged before Enable is called.
            switch (currMode)
            {
                case ChestModeType.Idle:
                    _currState = idleState;
                    break;

                case ChestModeType.ReadyToOpen:
                    _currState = readyState;
                    break;

                case ChestModeType.TimingCountDown:
                    _currState = timingState;
                    break;
            }

            _currState.Enable();
        }

        #region M O N O  B E H

        /// <summary>
        /// Both effects start hidden, because Awake runs when the chest is created, before Init can
        /// be called.
        /// </summary>
        private void Awake()
        {
            _fx_openChest.SetActive(false);
            _fx_treasure.SetActive(false);
        }

        /// <summary>
        /// Until Init has set a state, frames and presses are ignored.
        /// </summary>
        private void Update()
        {
            if (_currState != null)
                _currState.OnFrameUpdate();
        }

        /// <summary>
        /// Unity calls OnMouseDown only for objects with a collider. The press is handed to the
        /// current state.
        /// </summary>
        private void OnMouseDown()
        {
            if (_currState != null)
                _currState.OnPressChest();
        }

        #endregion


        public IBase_ChestState CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        public IBase_ChestState PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }
    }





}
