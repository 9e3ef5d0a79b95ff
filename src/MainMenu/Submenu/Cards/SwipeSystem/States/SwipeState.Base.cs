/*
 * Contract each swipe-system state implements beyond IBaseState, covering drag, drag end, open and
 * frame updates.
 */
namespace MainMenu.Submenu.Cards.SwipeSystem.States
{
    using eSavca.StateMachine;

    public interface IBase_SwipeState : IBaseState
    {
        void OnDragAction();
        void OnDragEndAction();
        void OnOpen();
        /// <summary>
        /// Takes the index by ref, so an implementation can write a new value into the caller's
        /// variable.
        /// </summary>
        void ForceUpdateIndex(ref int indexRef, int newIndex);
        void OnFrameUpdate();
    }
}
