/*
 * Contract for setting button states: handlers for mouse down and mouse up.
 */
namespace MainMenu.Submenu.SettingMenu.States
{
    using eSavca.StateMachine;

    public interface IBase_SettBtn : IBaseState
    {
        void OnMouseDownHandler();
        void OnMouseUpHandler();
    }
}
