/*
 * Timer view states: per-frame update, forced stop, and restart from a number of seconds.
 */
using eSavca.StateMachine;

namespace ChestBox.UI.Components.States
{
    public interface IBase_Timing : IBaseState
    {
        void OnFrameUpdate();
        void ForceStopTimer();
        void RestartTimer(int sec);
    }
}
