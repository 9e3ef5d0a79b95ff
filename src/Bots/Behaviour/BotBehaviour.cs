/*
 * Drives a bot-controlled player by faking joystick input from a small state machine. Init points
 * the host player's two joystick references at this component's fields, builds the Idle,
 * MoveToTarget and Death states and their allowed transitions, enables Idle and subscribes to the
 * host's events. After that, Unity's Update and FixedUpdate forward to the current state, a
 * Bot_OnDeath event calls OnDeath on it, and OnDisable unsubscribes. Until Init runs, _currState
 * is null, so the per-frame callbacks do nothing.
 */
using eSavca.StateMachine;
using UnityEngine;
using GameplayCore.BaseModels.Warrior;
using Bots.Behaviour.States;
using eSavca.Observer;
using eSavca.Reference;
using GameplayCore.Managers;
using Utils.Singletons;

namespace Bots.Behaviour
{
    public class BotBehaviour : MonoBehaviour, IStateObject<IBase_BotBehaviour>
    {
        private ABasePlayer _hostPlayer;
        private WeaponType _weapon;
        private int _level;
        private IBase_BotBehaviour _currState;
        private IBase_BotBehaviour _prevState;

        /// <summary>
        /// Emulated stick values. States write them through LeftJoystick and RightJoystick, and the
        /// host player reads them through the lambdas set up in Init.
        /// </summary>
        private Vector2 _leftJoystickEmu = Vector2.zero;
        private Vector2 _rightJoystickEmu = Vector2.zero;

        public BotBehaviour()
        {
        }

        #region Properties

        protected internal ABasePlayer HostPlayer
        {
            get { return _hostPlayer; }
        }

        protected internal WeaponType Weapon
        {
            get{ return _weapon;}
        }
        protected internal int Level
        {
            get{ return _level;}
        }

        protected internal Vector2 LeftJoystick
        {
            get { return _leftJoystickEmu; }
            set { _leftJoystickEmu = value; }
        }

        protected internal Vector2 RightJoystick
        {
            get { return _rightJoystickEmu; }
            set { _rightJoystickEmu = value; }
        }

        #endregion

        public void Init(WeaponType gunType, ABasePlayer hostBotPlayer, int level)
        {
            _hostPlayer = hostBotPlayer;
            _weapon = gunType;
            _level = level;

            // Each lambda reads the field when it is invoked, not when it is created, so later
            // writes by the states reach the host player without reassigning these references.
            _hostPlayer.LeftJoystick = new Ref<Vector2>(() => _leftJoystickEmu);
            _hostPlayer.RightJoystick = new Ref<Vector2>(() => _rightJoystickEmu);

            var idleState = new Idle(this);
            var moveToTarget = new MoveToTarget(this);
            var death = new Death(this);

            // Idle and MoveToTarget can each go to the other or to Death; Death gets no list of
            // next states.
            idleState.AvailableStates = new ABase_BotBehaviour[] { moveToTarget, death };
            moveToTarget.AvailableStates = new ABase_BotBehaviour[] { idleState, death };
            death.AvailableStates = null;

            // Idle is enabled directly rather than through a transition, so PreviousState is left
            // unset.
            _currState = idleState;
            _currState.Enable();

            _hostPlayer.AddEventListener(OnEventHandler);
        }

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if(_currState != null) _currState.OnFrameUpdate();
        }

        void FixedUpdate()
        {
            if(_currState != null) _currState.OnFixedUpdate();
        }

        void OnDisable()
        {
            if(_hostPlayer != null) _hostPlayer.RemoveEventListener(OnEventHandler);
        }

        void OnEventHandler(object sender, ERespond e)
        {
            // The event is cast to EBase to read its type. Only Bot_OnDeath is handled, and every
            // other dispatched type is ignored.
            switch((DispatchedType) ((EBase) e).EnumType)
            {
                case DispatchedType.Bot_OnDeath:
                    {
                        if(_currState != null)
                        {
                            _currState.OnDeath();
                        }
                        break;
                    }
            }
        }

        #region IStateObject implementation

        public IBase_BotBehaviour CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        public IBase_BotBehaviour PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }

        #endregion
    }
}
