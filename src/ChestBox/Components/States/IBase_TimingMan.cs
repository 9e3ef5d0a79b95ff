/*
 * Calls every timing state takes: a timer value update and a wipe.
 */
using eSavca.StateMachine;

namespace ChestBox.Components.States
{
    public interface IBase_TimingMan : IBaseState
    {
        void UpdateTimerData(float timeCounter);
        void DoWipe();
    }
}
