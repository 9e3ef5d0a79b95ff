using eSavca.StateMachine;

namespace MainMenu.Submenu.CORE.States
{
    /// <summary>
    /// What ASubmenu calls on its current state.
    /// </summary>
    public interface IBaseSubmenuState : IBaseState
    {
        void DoOpen();
        void DoClose();
    }
}
