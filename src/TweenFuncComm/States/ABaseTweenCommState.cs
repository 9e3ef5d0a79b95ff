/*
 * Base for the states of a TweenFuncCommand. By default a state does nothing on execute and never
 * reports an end, so a state must override IsEnd to finish the command.
 */
using eSavca.StateMachine;
using eSavca.Utils.Commons;

namespace TweenFuncComm.States
{
    public abstract class ABaseTweenCommState
        : ABaseState<TweenFuncCommand, ABaseTweenCommState, IBaseTweenCommState>
        , IBaseTweenCommState
    {
        public ABaseTweenCommState(TweenFuncCommand item)
            : base(item)
        {
        }

        public virtual void OnExecuteFunc()
        {
        }

        public virtual bool IsEnd()
        {
            return false;
        }
    }
}
