/*
 * The per-frame call that CheatManager.Update forwards to the current cheat state.
 */
using eSavca.StateMachine;

namespace Cheats.States
{
    public interface IBase_CheatManager : IBaseState
    {
        void OnFrameUpdate();
    }
}
