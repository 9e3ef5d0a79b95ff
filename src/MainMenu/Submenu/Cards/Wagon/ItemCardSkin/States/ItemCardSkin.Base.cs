/*
 * Contract for item card skin states: IBaseState plus a ReBuild operation.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardSkin.States
{
    public interface IBase_SkinCard : IBaseState
    {
        void ReBuild();
    }
}
