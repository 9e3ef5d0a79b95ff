/*
 * Chest window states answer the window opening, each frame, and its three buttons.
 */
using eSavca.StateMachine;

namespace ChestBox.UI.States
{
    public interface IBase_UIChestWin : IBaseState
    {
        void OnWindowOpen();
        void OnFrameUpdate();
        void OnBtn_StartOpening();
        void OnBtn_SpeedUp();
        void OnBtn_InstantOpen();
    }
}
