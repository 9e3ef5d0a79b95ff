using eSavca.StateMachine;

namespace TweenFuncComm.States
{
    /// <summary>
    /// Marks the states this command's state machine accepts.
    /// </summary>
    public partial interface IBaseTweenCommState : IBaseState
    {
    }
}
