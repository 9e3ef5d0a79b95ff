/*
 * Implements the facing state machine of ADynamicTurnAroundObject with two states, each of which
 * can only switch to the other. Entering a state sets the sign of BodyToTurn's X scale. On the
 * owning client it also sends the matching PunRPC to other clients. Their copies then enter the
 * same state without sending it again, because isMine is false there.
 */
using eSavca.Observer;
using eSavca.StateMachine;
using System;

namespace GameplayCore.BaseModels.GameObj.TurnAroundBehaviour
{
    public abstract class ABaseBehaviour : ABaseState<ADynamicTurnAroundObject, ABaseBehaviour, IBaseBehaviour>, IBaseBehaviour
    {
        public ABaseBehaviour(ADynamicTurnAroundObject item) : base(item)
        {

        }

        /// <summary>
        /// The base value is Unknown; each concrete state reports its own side.
        /// </summary>
        public virtual MovingDirection CurrentDirection { get { return MovingDirection.Unknown; } }

        public virtual void Turn(MovingDirection direction)
        {

        }
    }

    internal class TurnLeft : ABaseBehaviour
    {
        readonly float _currentXScale;

        public TurnLeft(ADynamicTurnAroundObject item, float currentXScale) : base(item)
        {
            _currentXScale = currentXScale;
        }

        #region Implementation of ABaseBehaviour

        public override MovingDirection CurrentDirection { get { return MovingDirection.Left; } }

        #endregion

        #region Implementation of ABaseState

        public override void Disabled()
        {

        }

        public override void Enabled()
        {
            if(StateOwner.photonView != null && StateOwner.photonView.isMine)
            {
                StateOwner.photonView.RPC("PunRPCCall_TurnLeft", PhotonTargets.Others);
            }

            var scale = StateOwner.BodyToTurn.localScale;
            // The sign of the starting X scale decides which sign means left. Starting at 2, left
            // gives -|x| and right +|x|; starting at -2, the signs swap. The magnitude of the
            // current scale is kept.
            scale.x = _currentXScale > 0 ? -1 * Math.Abs(scale.x) : Math.Abs(scale.x);

            StateOwner.BodyToTurn.localScale = scale;
        }

        public override void Enabled(Pack data)
        {

        }

        #endregion

        public override void Turn(MovingDirection direction)
        {
            // A request for the side already faced does nothing.
            if (direction == MovingDirection.Right)
            {
                GotoState<TurnRight>();
            }
        }
    }

    internal class TurnRight : ABaseBehaviour
    {
        readonly float _currentXScale;

        public TurnRight(ADynamicTurnAroundObject item, float currentXScale) : base(item)
        {
            _currentXScale = currentXScale;
        }

        #region Implementation of ABaseBehaviour

        public override MovingDirection CurrentDirection { get { return MovingDirection.Right; } }

        #endregion

        #region Implementation of ABaseState

        public override void Disabled()
        {

        }

        public override void Enabled()
        {
            if(StateOwner.photonView != null && StateOwner.photonView.isMine)
            {
                StateOwner.photonView.RPC("PunRPCCall_TurnRight", PhotonTargets.Others);
            }

            var scale = StateOwner.BodyToTurn.localScale;
            scale.x = _currentXScale > 0 ? Math.Abs(scale.x) : -1 * Math.Abs(scale.x);
            
            StateOwner.BodyToTurn.localScale = scale;
        }

        public override void Enabled(Pack data)
        {

        }

        #endregion

        public override void Turn(MovingDirection direction)
        {
            if(direction == MovingDirection.Left)
            {
                GotoState<TurnLeft>();
            }
        }
    }
}
