/*
 * Contract for fight button states: IBaseState plus an OnPress handler.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Home.Btns.States
{
    public interface IBase_FightBtn : IBaseState
    {
        void OnPress();
    }
}
