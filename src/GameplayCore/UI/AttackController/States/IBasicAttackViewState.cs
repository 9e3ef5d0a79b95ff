/*
 * Attack view states: a frame update, reload-ready and reload-end notices, and a simulated reload
 * click returning bool.
 */
using eSavca.StateMachine;

namespace GameplayCore.UI.AttackController.States
{
    public interface IBasicAttackViewState : IBaseState
    {
        void OnFrameUpdate();
        void DoCanReload();
        void DoReloadEnd();
        bool SimulateClickReload();
    }
}
