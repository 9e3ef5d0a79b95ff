/*
 * Adds to the tween command state contract an execute call and a boolean IsEnd query.
 */
using eSavca.StateMachine;

namespace TweenFuncComm.States
{
    public partial interface IBaseTweenCommState : IBaseState
    {
        void OnExecuteFunc();
        bool IsEnd();
    }
}
