/*
 * Base state for the UIAttackControllerView state machine. Frame updates, reload availability and
 * reload end are empty virtual handlers, and SimulateClickReload returns false unless a state
 * overrides it.
 */
using eSavca.StateMachine;

namespace GameplayCore.UI.AttackController.States
{
    public abstract class ABasicAttackViewState : ABaseState<UIAttackControllerView, ABasicAttackViewState,IBasicAttackViewState >, IBasicAttackViewState
    {
        public ABasicAttackViewState(UIAttackControllerView item) : base(item)
        {
        }
        public virtual void OnFrameUpdate()
        {
            
        }

        public virtual void DoCanReload()
        {
        }

        public virtual void DoReloadEnd()
        {
            
        }

        public virtual bool  SimulateClickReload()
        {
            return false;
        }
    }
}
