/*
 * Reload button states: frame update plus the start and end of reloading.
 */
using eSavca.StateMachine;

namespace GameplayCore.UI.AttackController.ReloadBtnComponent.States
{
    public interface IBasicBtnState : IBaseState
    {
        void OnFrameUpdate();
        void OnReloading();
        void OnReloadingEnd();
    }
}
