using eSavca.StateMachine;

namespace GameplayCore.BaseModels.GameObj.TurnAroundBehaviour
{
    /// <summary>
    /// The facing states (TurnLeft/TurnRight) of an ADynamicTurnAroundObject.
    /// </summary>
    public interface IBaseBehaviour : IBaseState
    {
        MovingDirection CurrentDirection { get; }
        void Turn(MovingDirection direction);
    }
}
