/*
 * Contract for shop controller states: IBaseState plus open and close operations.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Shop.States
{
    public interface IBase_ShopCtrl : IBaseState
    {
        void DoClose();
        void DoOpen();
    }
}
