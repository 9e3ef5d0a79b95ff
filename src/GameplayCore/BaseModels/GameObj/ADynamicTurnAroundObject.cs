/*
 * Adds a left/right facing to a dynamic object by flipping the X scale of a chosen transform
 * through a two-state TurnLeft/TurnRight machine. Awake builds the machine from the body's
 * starting X scale and starts it facing right, so subclasses must call base.Awake. The current and
 * previous turn states live in their own fields behind an explicit implementation of the
 * turn-behaviour IStateObject. This keeps them apart from the hit machine in
 * ADynamicObject.CurrentState. The PunRPC methods let remote copies follow turns made on the
 * owning client.
 */
using GameplayCore.BaseModels.GameObj.TurnAroundBehaviour;
using eSavca.StateMachine;
using UnityEngine;

namespace GameplayCore.BaseModels.GameObj
{
    /// <summary>
    /// Need to call Awake from child class
    /// </summary>
    public abstract class ADynamicTurnAroundObject : ADynamicObject, IStateObject<IBaseBehaviour>
    {        
        [SerializeField]
        private Transform _bodyToTurn;
        protected internal MovingDirection Direction { get { return _currentState.CurrentDirection; } }
        /// <summary>
        /// Object what has to be scaled to turn around
        /// </summary>
        protected internal Transform BodyToTurn { get { return _bodyToTurn; } }

        IBaseBehaviour _currentState;
        IBaseBehaviour _prevState;

        protected override void Awake()
        {
            base.Awake();
            
            var leftState = new TurnLeft(this, BodyToTurn.localScale.x);
            var rightState = new TurnRight(this, BodyToTurn.localScale.x);            

            leftState.AvailableStates = new ABaseBehaviour[] { rightState };
            rightState.AvailableStates = new ABaseBehaviour[] { leftState };

            _currentState = rightState;
            _currentState.Enable();
        }

        protected internal void TurnTo(MovingDirection direction)
        {            
            _currentState.Turn(direction);            
        }

        protected internal void TurnAround()
        {
            // An Unknown direction leaves the facing unchanged.
            switch (Direction)
            {
                case MovingDirection.Right:
                    TurnTo(MovingDirection.Left);
                    break;
                case MovingDirection.Left:
                    TurnTo(MovingDirection.Right);
                    break;
            }
        }

        /// <summary>
        /// Other clients receive these when TurnLeft or TurnRight is entered on the owning client.
        /// </summary>
        [PunRPC]
        public void PunRPCCall_TurnLeft()
        {
            TurnTo(MovingDirection.Left);
        }

        [PunRPC]
        public void PunRPCCall_TurnRight()
        {
            TurnTo(MovingDirection.Right);
        }

        IBaseBehaviour IStateObject<IBaseBehaviour>.CurrentState { get { return _currentState; } set { _currentState = value; } }
        IBaseBehaviour IStateObject<IBaseBehaviour>.PreviousState { get { return _prevState; } set { _prevState = value; } }
    }
}
