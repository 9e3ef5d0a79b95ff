/*
 * Contract for setting manager states: IBaseState plus an OnSettMenuCall handler.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.SettingMenu.SettMenuManager.States
{
    public interface IBase_SettManager : IBaseState
    {
        void OnSettMenuCall();
    }
}
