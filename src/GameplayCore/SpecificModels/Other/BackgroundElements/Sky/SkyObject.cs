using eSavca.StateMachine;
using GameplayCore.SpecificModels.Other.BackgroundElements.Sky.States;
using UnityEngine;

namespace GameplayCore.SpecificModels.Other.BackgroundElements.Sky
{
    /// <summary>
    /// Background sprite cycling Flying, Disappear, Appear, Flying; each state may go only to the
    /// next one.
    /// </summary>
    public class SkyObject : MonoBehaviour, IStateObject<ISkyBaseState>
    {
        /// <summary>
        /// Each limit is a min/max pair for Random.Range when Appear picks a new position.
        /// </summary>
        [Tooltip("Y position from left to right where object can be placed")]
        public Vector2 VerticalLimits;
        [Tooltip("X position from left to right where object can be placed")]
        public Vector2 HorLimits;
        [Tooltip("Z position from left to right where object can be placed")]
        public Vector2 DeepLimits;

        private SpriteRenderer _sprite;
        protected internal SpriteRenderer Sprite => _sprite;

        private ISkyBaseState _currState;
        private ISkyBaseState _prevState;

        public ISkyBaseState CurrentState { get { return _currState; } set { _currState = value; } }
        public ISkyBaseState PreviousState { get { return _prevState; } set { _prevState = value; } }

        void Awake()
        {
            // Fetched in Awake so the states created in Start can read the sprite.
            _sprite = GetComponent<SpriteRenderer>();
        }

        void Start()
        {
            Appear appear = new Appear(this);
            Disappear disappear = new Disappear(this);
            Flying flying = new Flying(this);

            appear.AvailableStates = new ASkyBaseState[] { flying };
            flying.AvailableStates = new ASkyBaseState[] { disappear };
            disappear.AvailableStates = new ASkyBaseState[] { appear };

            // Starts in Flying so the object keeps its scene position for the first cycle.
            _currState = flying;
            _currState.Enable();
        }

        void Update()
        {
            // Null check covers frames before Start has built the states.
            if (_currState != null)
                _currState.OnFrameUpdate();
        }
    }
}
