/*
 * Base state for the UIReloadBtn state machine. It gives empty virtual handlers for frame updates
 * and for reload start and end, so each concrete state overrides only what it reacts to.
 */
using eSavca.StateMachine;

namespace GameplayCore.UI.AttackController.ReloadBtnComponent.States
{
    public abstract class ABasicBtnState : ABaseState<UIReloadBtn, ABasicBtnState, IBasicBtnState>, IBasicBtnState
    {
        public ABasicBtnState(UIReloadBtn item) : base(item)
        {
        }

        #region Implementation of IBasicBtnState

        public virtual void OnFrameUpdate()
        {
        }

        public virtual void OnReloading()
        {
        }

        public virtual void OnReloadingEnd()
        {
        }

        #endregion
    }
}
