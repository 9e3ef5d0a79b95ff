/*
 * Chest state calls: start timing, per-frame update, refresh, chest press.
 */
using eSavca.StateMachine;

namespace ChestBox.States
{
    public interface IBase_ChestState : IBaseState
    {
        void LaunchTiming();
        void OnFrameUpdate();
        void DoRefresh();
        void OnPressChest();
    }
}
